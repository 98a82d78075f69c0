/*
 * Describes an image cell and writes it as XAML, either filling a whole grid cell or as a small
 * picture in one corner of another item's cell. The full-cell form writes a black label followed
 * by a Viewbox that wraps an Image. The corner form builds a nested 2 by 3 grid and places the
 * image in the chosen corner. Both forms read layout values from MainWindow and raise
 * MainWindow.indent_ before nested elements, lowering it again after, so it ends where it started.
 */
using System.Collections.Generic;
using System.IO;

namespace DalneDex
{
    /// <summary>
    /// A UI image displays an icon via XAML.
    /// </summary>
    class UIImage : UIItem
    {
        // Text at the top
        private string label_;

        // Name of the tank being displayed. Expected to have an the icon ready for the code to find in image/ via
        // StreamReader loadImage = new StreamReader("image/" + tankName + extension);
        private string itemName_;

        // Width of the tank
        private int width_;
        /// <summary>
        /// When true, GetWidth ignores width_ and returns whatever the window has left after the
        /// rest of the row.
        /// </summary>
        private bool expandWidth_;
        public UIImage(string label, string itemName, int width, bool expandWidth)
        {
            label_ = label;
            itemName_ = itemName;
            width_ = width;
            expandWidth_ = expandWidth;
        }
        public UIImage(string label, string itemName, int width)
            : this(label, itemName, width, false)
        {
        }
        public string GetLabel()
        {
            return label_;
        }
        /// <summary>
        /// Example: with expandWidth_ set, a WINDOW_WIDTH of 1000 and a totalRowWidth of 700 give
        /// 300; the result goes to zero or below once the row is already as wide as the window.
        /// </summary>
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
        // label -> image
        public void ToXAML(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType)
        {
            // Name
            int numberPostfix = 1;
            // The background label is counted under the fixed key Name, not itemName_, so one
            // counter is shared by every UIImage written with the same dictionary; starting from
            // 1, the third image's label gets the name Name_ + sortType + row + _3.
            if (postfixDictionary.ContainsKey("Name"))
            {
                numberPostfix = postfixDictionary["Name"];
            }

            MainWindow.WriteLine(output, "<Label Grid.Row=\"" + row + "\" Grid.Column=\"" + column + "\" Background=\"Black\" BorderBrush=\"Black\" BorderThickness=\"1\" Foreground=\"Transparent\" Name=\"Name_" + sortType + row + "_" + numberPostfix + "\"/>");
            numberPostfix++;

            // Image
            MainWindow.WriteLine(output, "<Viewbox MaxWidth=\"" + (GetWidth(totalRowWidth) - MainWindow.VIEW_DELTA)
                + "\" MaxHeight=\"" + (MainWindow.rowHeight_ - MainWindow.VIEW_DELTA) + "\" Grid.Row=\"" + row + "\" Grid.Column=\"" + column + "\">");
            MainWindow.indent_ += MainWindow.TAB_WIDTH;

            // Image of the tank
            int imageNumberPostfix = 1;
            // The Image has its own counter under itemName_, so the same picture repeated in one
            // dictionary gets names ending _1, _2 and so on.
            if (postfixDictionary.ContainsKey(itemName_))
            {
                imageNumberPostfix = postfixDictionary[itemName_];
            }
            MainWindow.WriteLine(output, "<Image Stretch=\"Fill\" Name=\"" + itemName_ + "_" + sortType + row + "_" + imageNumberPostfix + "\"/>");
            imageNumberPostfix++;
            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</Viewbox>");
            postfixDictionary["Name"] = numberPostfix;
            postfixDictionary[itemName_] = imageNumberPostfix;
        }
        public void ToXAMLInset(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType,
            string horizontal, string vertical)
        {
            // Name
            MainWindow.WriteLine(output, "<Grid Grid.Row=\"" + row + "\" Grid.Column=\"" + column + "\" Background=\"Transparent\">");

            // Make grid for Name and image
            MainWindow.indent_ += MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "<Grid.ColumnDefinitions>");
            MainWindow.indent_ += MainWindow.TAB_WIDTH;

            // 2 columns: name and image
            MainWindow.WriteLine(output, "<ColumnDefinition Width=\"" + (GetWidth(totalRowWidth) / 2) + "\" />");
            MainWindow.WriteLine(output, "<ColumnDefinition Width=\"" + (GetWidth(totalRowWidth) / 2) + "\" />");
            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</Grid.ColumnDefinitions>");
            MainWindow.WriteLine(output, "");
            MainWindow.WriteLine(output, "<Grid.RowDefinitions>");
            MainWindow.indent_ += MainWindow.TAB_WIDTH;
            // Three equal rows are defined, but only the first and third are used, which leaves
            // the middle one as a gap between top and bottom insets.
            MainWindow.WriteLine(output, "<RowDefinition Height=\"" + (MainWindow.rowHeight_ / 3) + "\" />");
            MainWindow.WriteLine(output, "<RowDefinition Height=\"" + (MainWindow.rowHeight_ / 3) + "\" />");
            MainWindow.WriteLine(output, "<RowDefinition Height=\"" + (MainWindow.rowHeight_ / 3) + "\" />");
            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</Grid.RowDefinitions>");
            MainWindow.WriteLine(output, "");

            // Any vertical value other than Bottom puts the image in row 0, and any horizontal
            // value other than Right puts it in column 0.
            int rowNumber = 0;
            if (vertical == "Bottom")
            {
                rowNumber = 2;
            }
            int columnNumber = 0;
            if (horizontal == "Right")
            {
                columnNumber = 1;
            }
            // The Viewbox limits are the size of one small grid cell minus VIEW_DELTA; a cell 100
            // wide with rowHeight_ 90 gives MaxWidth 50 - VIEW_DELTA and MaxHeight 30 -
            // VIEW_DELTA.
            MainWindow.WriteLine(output, "<Viewbox MaxWidth=\"" + (GetWidth(totalRowWidth)/2 - MainWindow.VIEW_DELTA)
                + "\" MaxHeight=\"" + (MainWindow.rowHeight_/3 - MainWindow.VIEW_DELTA) + "\" Grid.Row=\"" + rowNumber + "\" Grid.Column=\"" + columnNumber + "\">");
            MainWindow.indent_ += MainWindow.TAB_WIDTH;

            // Image of the tank
            int postfix = 1;
            if (postfixDictionary.ContainsKey(itemName_))
            {
                postfix = postfixDictionary[itemName_];
            }
            // Uniform stretch keeps the picture's aspect ratio inside the small cell, unlike the
            // Fill used for the full-cell image.
            MainWindow.WriteLine(output, "<Image Stretch=\"Uniform\" Name=\"" + itemName_ + "_" + sortType + row + "_" +  postfix + "\"/>");
            postfix++;
            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</Viewbox>");
            MainWindow.indent_ -= MainWindow.TAB_WIDTH;
            MainWindow.WriteLine(output, "</Grid>");

            postfixDictionary[itemName_] = postfix;
        }
        /// <summary>
        /// Writes one key/value pair with no braces or separator; the caller supplies those.
        /// </summary>
        public void ToJSON(StreamWriter output)
        {
            output.Write("\"image\": \"" + itemName_ + "\"");
        }
    }
}
