/*
 * Describes a text cell and writes the XAML placeholders for it, either as a full cell or as a
 * small label in a corner of another item's cell. No label text is written. Each label is known
 * only by a generated name built from the item name, sort type, row and a per-name counter in the
 * caller's dictionary. A positive decimal count is attached through DataContext. The width is
 * fixed unless the label expands to fill the rest of the row.
 */
using System.Collections.Generic;
using System.IO;

namespace DalneDex
{
    /// <summary>
    /// A UI label simply displays the name of something.
    /// </summary>
    public class UILabel : UIItem
    {
        // Text at the top
        private string label_;

        // name of the tank being displayed
        private string itemName_;

        // Width of the tank
        private int width_;
        /// <summary>
        /// Zero or less means no decimals entry is written; any positive value is embedded as
        /// 'decimals':N in the label's DataContext.
        /// </summary>
        private int decimalPlaces_;
        private bool expandWidth_;
        public UILabel(string label, string itemName, int width, int decimalPlaces, bool expandWidth)
        {
            label_ = label;
            itemName_ = itemName;
            width_ = width;
            decimalPlaces_ = decimalPlaces;
            expandWidth_ = expandWidth;
        }
        public UILabel(string label, string itemName, int width)
            : this(label, itemName, width, 0, false)
        {
        }
        public UILabel(string label, string itemName, int width, int decimalPlaces)
            : this(label, itemName, width, decimalPlaces, false)
        {
        }
        /// <summary>
        /// Has the same effect as chaining to the full constructor with decimalPlaces 0.
        /// </summary>
        public UILabel(string label, string itemName, int width, bool expandWidth)
        {
            label_ = label;
            itemName_ = itemName;
            width_ = width;
            decimalPlaces_ = 0;
            expandWidth_ = expandWidth;
        }

        public string GetLabel()
        {
            return label_;
        }
        public int GetWidth(int totalRowWidth)
        {
            if (expandWidth_)
            {
                return MainWindow.WINDOW_WIDTH - totalRowWidth;
            }
            return width_;
        }
        public string GetItemName()
        {
            return itemName_;
        }
        // label -> tank name,   Format:
        // Row 1: Name for the tank
        // Row 2: Tank
        public void ToXAML(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType)
        {
            // The black background label and the text label inside the Viewbox both draw names
            // from the itemName_ counter, so one call uses two numbers: starting from 1 with item
            // name hp, sort type S and row 2, they become hp_S2_1 and hp_S2_2, and 3 is stored
            // back.
            int numberPostfix = 1;
            if (postfixDictionary.ContainsKey(itemName_))
            {
                numberPostfix = postfixDictionary[itemName_];
            }
            MainWindow.WriteLine(output, "<Label Grid.Row=\"" + row + "\" Grid.Column=\"" + column + "\" Background=\"Black\" BorderBrush=\"Black\" BorderThickness=\"1\" Foreground=\"Transparent\" Name=\"" + itemName_ + "_" + sortType + row + "_" + numberPostfix + "\"/>");
            numberPostfix++;

            // The Viewbox is bounded by the cell size less VIEW_DELTA and scales the size-100 text
            // down to fit.
            MainWindow.WriteLine(output, "<Viewbox MaxWidth=\"" + (GetWidth(totalRowWidth) - MainWindow.VIEW_DELTA)
                + "\" MaxHeight=\"" + (MainWindow.rowHeight_ - MainWindow.VIEW_DELTA) + "\" Grid.Row=\"" + row + "\" Grid.Column=\"" + column + "\">");
            MainWindow.indent_ += MainWindow.TAB_WIDTH;

            // if wanting decimals
            if (decimalPlaces_ > 0)
            {
                // With decimalPlaces_ of 2, the text label gets DataContext 'decimals':2;
                // otherwise the same label is written without it.
                MainWindow.WriteLine(output, "<Label Background=\"Transparent\" BorderBrush=\"Transparent\" FontSize=\"100\" HorizontalContentAlignment=\"Center\" VerticalContentAlignment=\"Center\" Name=\"" + itemName_ + "_" + sortType + row + "_" + numberPostfix + "\" DataContext=\"'decimals':" + decimalPlaces_ + "\"/>");
            }
            else
            {
                MainWindow.WriteLine(output, "<Label Background=\"Transparent\" BorderBrush=\"Transparent\" FontSize=\"100\" HorizontalContentAlignment=\"Center\" VerticalContentAlignment=\"Center\" Name=\"" + itemName_ + "_" + sortType + row + "_" + numberPostfix + "\"/>");
            }

            numberPostfix++;
            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</Viewbox>");
            postfixDictionary[itemName_] = numberPostfix;
        }
        public void ToXAMLInset(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType,
            string horizontal, string vertical)
        {
            // Unlike ToXAML, an inset uses a single number from the counter and writes no
            // background label.
            int numberPostfix = 1;
            if (postfixDictionary.ContainsKey(itemName_))
            {
                numberPostfix = postfixDictionary[itemName_];
            }
            // The StackPanel sits in the same grid cell as the main item, and the alignment values
            // push it into the requested corner, with a margin of 4 on each side.
            MainWindow.WriteLine(output, "<StackPanel Margin=\"4, 4, 4, 4\" Orientation=\"Horizontal\" Grid.Column=\"" + column + "\" Grid.Row=\"" + row + "\" HorizontalAlignment=\"" + horizontal + "\" VerticalAlignment=\"" + vertical + "\">");
            MainWindow.indent_ += MainWindow.TAB_WIDTH;
 
            // The decimals rule matches ToXAML; the font is fixed at 10 so the corner text stays
            // small.
            if (decimalPlaces_ > 0)
            {
                MainWindow.WriteLine(output, "<Label FontSize=\"10\" HorizontalContentAlignment=\"" + horizontal + "\" VerticalContentAlignment=\""+vertical+"\" Background=\"Transparent\" Name=\"" + itemName_ + "_" + sortType + row + "_" + numberPostfix + "\" DataContext=\"'decimals':" + decimalPlaces_ + "\"/>");
            }
            else
            {
                MainWindow.WriteLine(output, "<Label FontSize=\"10\" HorizontalContentAlignment=\"" + horizontal + "\" VerticalContentAlignment=\"" + vertical + "\" Background=\"Transparent\" Name=\"" + itemName_ + "_" + sortType + row + "_" + numberPostfix + "\"/>");
            }
            numberPostfix++;

            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</StackPanel>");
            postfixDictionary[itemName_] = numberPostfix;
        }
        /// <summary>
        /// Writes only a key/value pair; braces and commas are left to the caller.
        /// </summary>
        public void ToJSON(StreamWriter output)
        {
            output.Write("\"label\": \"" + itemName_ + "\"");
        }
    }
}
