/*
 * Combines one main item, up to four corner insets and an optional click action into a single grid
 * cell, and writes that cell out as XAML or as a JSON object. Label, width and item name all come
 * from the main item, while each inset and the action may be null. ToXAML writes the main item
 * first, then the insets, then the action. All of them share one postfix dictionary, so repeated
 * names get increasing suffixes. FromJSON turns the names written by ToJSON back into objects,
 * taken from item and action lists built earlier.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace DalneDex
{
    /// <summary>
    /// A UI column has an item (like a button) an action when the button is pressed and up to 4 insets (insets are not buttons)
    /// </summary>
    class UIColumn : UIItem
    {
        /// <summary>
        /// Main item of the cell; the getters and ToXAML call it without a null check, so it must
        /// be set.
        /// </summary>
        UIItem main_;
        /// <summary>
        /// Corner insets, top-left, top-right, bottom-left and bottom-right; any may be null, and
        /// is then skipped in XAML and written as an empty name in JSON.
        /// </summary>
        UIItem tl_;
        UIItem tr_;
        UIItem bl_;
        UIItem br_;
        /// <summary>
        /// Optional; when present, its transparent button is the last element ToXAML writes for
        /// this cell.
        /// </summary>
        UIAction action_;
        public UIColumn(UIItem main, UIItem tl, UIItem tr, UIItem bl, UIItem br, UIAction action)
        {
            main_ = main;
            tl_ = tl;
            tr_ = tr;
            bl_ = bl;
            br_ = br;
            action_ = action;
        }
         /// <summary>
         /// Maps a missing inset to an empty string, so callers can compare names without null
         /// checks.
         /// </summary>
         private string GetInsetItemName(UIItem item)
        {
            if (item == null)
            {
                return "";
            }
            return item.GetItemName();
        }
        public string GetTlInsetName()
        {
            return GetInsetItemName(tl_);
        }
        public string GetTrInsetName()
        {
            return GetInsetItemName(tr_);
        }
        public string GetBlInsetName()
        {
            return GetInsetItemName(bl_);
        }
        public string GetBrInsetName()
        {
            return GetInsetItemName(br_);
        }
        public string GetActionName()
        {
            if (action_ == null)
            {
                return "";
            }
            return action_.GetItemName();
        }
        public string GetItemName()
        {
            return main_.GetItemName();
        }
        public string GetLabel()
        {
            return main_.GetLabel();
        }
        /// <summary>
        /// The cell width is the main item's width alone; insets add nothing, since they are
        /// written into the same Grid.Row and Grid.Column.
        /// </summary>
        public int GetWidth(int totalRowWidth)
        {
            return main_.GetWidth(totalRowWidth);
        }
        /// <summary>
        /// Passes the corner on as WPF alignment words; a null inset writes nothing and leaves the
        /// postfix counts unchanged.
        /// </summary>
        private void DoInset(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType,
            UIItem inset, string horizontal, string vertical)
        {
            if (inset != null)
            {
                inset.ToXAMLInset(output, postfixDictionary, row, column, totalRowWidth, sortType, horizontal, vertical);
            }
        }
        public void ToXAML(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType)
        {
            // Order matters for naming: main, insets and action all advance counters in the same
            // dictionary, so when the main item and an inset share a name, the main element takes
            // the lower suffixes.
            main_.ToXAML(output, postfixDictionary, row, column, totalRowWidth, sortType);
            DoInset(output, postfixDictionary, row, column, totalRowWidth, sortType, tl_, "Left", "Top");
            DoInset(output, postfixDictionary, row, column, totalRowWidth, sortType, tr_, "Right", "Top");
            DoInset(output, postfixDictionary, row, column, totalRowWidth, sortType, bl_, "Left", "Bottom");
            DoInset(output, postfixDictionary, row, column, totalRowWidth, sortType, br_, "Right", "Bottom");

            if (action_ != null)
            {
                action_.ToXAML(output, postfixDictionary, row, column, sortType);
            }
        }

        /// <summary>
        /// A column placed as another item's inset produces no output.
        /// </summary>
        public void ToXAMLInset(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column, int totalRowWidth, string sortType,
            string horizontal, string vertical)
        {
        }
        private void InsetToJSON(StreamWriter output, string location, UIItem inset)
        {
            if (inset == null)
            {
                output.Write("\"" + location + "\": \"\"");
            }
            else
            {
                output.Write("\"" + location + "\": \"" + inset.GetItemName() + "\"");
            }
        
        }
        /// <summary>
        /// The insets are written in tl, bl, tr, br order, unlike ToXAML, but FromJSON reads them
        /// back by key, so the order has no effect.
        /// </summary>
        public void ToJSON(StreamWriter output)
        {
            output.WriteLine("{");
            output.WriteLine("\"type\": \"column\", ");
            output.WriteLine("\"main\": \"" + main_.GetItemName() + "\", ");
            InsetToJSON(output, "tl", tl_);
            output.WriteLine(", ");
            InsetToJSON(output, "bl", bl_);
            output.WriteLine(", ");
            InsetToJSON(output, "tr", tr_);
            output.WriteLine(", ");
            InsetToJSON(output, "br", br_);
            output.WriteLine(", ");

            if (action_ == null)
            {
                output.WriteLine("\"action\": \"\"");
            }
            else
            {
                output.WriteLine("\"action\": \"" + action_.GetItemName() + "\"");
            }
            output.Write("}");
        }
        /// <summary>
        /// Linear search that returns the first item with the given name, so with duplicate names
        /// the earliest entry in the list wins; no match gives null.
        /// </summary>
        private static UIItem ItemNameToItem(string itemName, List<UIItem> items)
        {
            foreach (UIItem item in items)
            {
                if (itemName == item.GetItemName())
                {
                    return item;
                }
            }
            return null;
        }
        private static UIAction ActionNameToAction(string actionName, List<UIAction> actions)
        {
            foreach (UIAction action in actions)
            {
                if (actionName == action.GetItemName())
                {
                    return action;
                }
            }
            return null;
        }
        /// <summary>
        /// Rebuilds a column by looking up the stored names in lists that must already be loaded.
        /// Unmatched insets and actions become null and are then skipped. When main does not
        /// resolve, null is returned, because GetItemName, GetLabel, GetWidth and ToXAML all use
        /// main_ directly.
        /// </summary>
        public static UIColumn FromJSON(Hashtable table, List<UIItem>items, List<UIAction>actions)
        {
            // A key missing from the table, or a value that is not a string, reaches the lookup as
            // null through the as cast.
            UIItem main = ItemNameToItem(table["main"] as string, items);
            if (main == null)
            {
                return null;
            }
            UIItem tl = ItemNameToItem(table["tl"] as string, items);
            UIItem tr = ItemNameToItem(table["tr"] as string, items);
            UIItem bl = ItemNameToItem(table["bl"] as string, items);
            UIItem br = ItemNameToItem(table["br"] as string, items);
            UIAction action = ActionNameToAction(table["action"] as string, actions);

            return new UIColumn(main, tl, tr, bl, br, action);
        }
    }
}
