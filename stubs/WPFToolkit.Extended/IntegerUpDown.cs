// Stand-in for IntegerUpDown of the WPFToolkit.Extended assembly, which NuGet doesn't serve here.
// It keeps only the members DalneDex uses: an integer entry box with Value, Minimum and Maximum.
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// A text box holding one integer. Value is the number typed in it, held between Minimum and
    /// Maximum when read, so the order in which XAML sets the three doesn't matter; it is null when
    /// the text is not a number.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        private int minimum_ = int.MinValue;
        private int maximum_ = int.MaxValue;

        public int Minimum
        {
            get { return minimum_; }
            set { minimum_ = value; }
        }

        public int Maximum
        {
            get { return maximum_; }
            set { maximum_ = value; }
        }

        public int? Value
        {
            get
            {
                int value;
                if (!int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
                {
                    return null;
                }
                return Math.Max(minimum_, Math.Min(maximum_, value));
            }
            set
            {
                Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : "";
            }
        }
    }
}
