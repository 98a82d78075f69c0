using System.Collections.Generic;
using System.IO;

namespace DalneDex
{
    /// <summary>
    /// A UI action describes what happens when the user clicks: outer, tl. tr, bl, br. The result is an action that describes what
    /// happens. Example: "pour" is an action.
    /// </summary>
    class UIAction
    {
        private string itemName_;
        public UIAction(string itemName)
        {
            itemName_ = itemName;
        }
        public string GetItemName()
        {
            return itemName_;
        }
        /// <summary>
        /// Writes an invisible, non-focusable button over the cell to act as the click area. The
        /// name is item name, sort type, row and a per-name counter. For example, "pour" with sort
        /// type "A" in row 2 gives pour_A2_1, and the next one gives pour_A2_2.
        /// </summary>
        public void ToXAML(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, string sortType)
        {
            // Get the postfix count to make a unique name
            int numberPostfix = 1;
            // The counter starts at 1 for a name not seen yet. The dictionary is shared with every
            // other item written into the same layout.
            if (postfixDictionary.ContainsKey(itemName_))
            {
                numberPostfix = postfixDictionary[itemName_];
            }
            MainWindow.WriteLine(output, "<Button Grid.Row =\"" + row + "\" Grid.Column=\"" + column + "\" Name=\"" + itemName_ + "_" + sortType + row + "_" + numberPostfix +
                "\" Opacity=\"0\" IsTabStop=\"False\" Focusable=\"False\" />");
            numberPostfix++;
            // Store the next free number so that a later element with the same name gets a new
            // suffix.
            postfixDictionary[itemName_] = numberPostfix;
        }

        public void ToJSON(StreamWriter output)
        {
            output.Write("\"action\": \"" + itemName_ + "\"");
        }
    }
}
