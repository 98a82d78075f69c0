/*
 * Lets the user build a list of columns, each a main item with up to four corner insets and an
 * optional action, and turns that list into a saved layout and a generated XAML window. Each
 * column is held twice, as a UIColumn in columns_ and as a display row in the table bound to
 * PreviewLB, and every add, move, remove and load changes both at the same index. Saving writes a
 * JSON description beside the XAML file, and Load_Click rebuilds both lists from that description.
 * The XAML is the upper template file copied as it stands, followed by a grid with one header row
 * and one row per lane. Its indentation lives in the static indent_, which WriteTemplate sets and
 * the writers raise and lower. Preview writes the XAML to a temporary file and opens it through
 * PreviewWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalneDex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Catalog of selectable items. MainColumn lists them in this order, and the inset combos
        /// list them in this order after a leading "None", so combo indexes map back into this
        /// list.
        /// </summary>
        private List<UIItem> mainItems_ = new List<UIItem>();
        /// <summary>
        /// Actions in the same order as the Action combo entries that follow "None", so combo index
        /// i means actionItems_[i - 1].
        /// </summary>
        private List<UIAction> actionItems_ = new List<UIAction>();
        /// <summary>
        /// Columns in display order, kept at the same indexes as the rows of previewSet_'s only
        /// table.
        /// </summary>
        private List<UIColumn> columns_ = new List<UIColumn>();

        /// <summary>
        /// Holds the single table whose rows show each column's slot texts in PreviewLB. The output
        /// itself is built from columns_, not from this table.
        /// </summary>
        private DataSet previewSet_;
        /// <summary>
        /// Sum of the column widths computed against WINDOW_WIDTH in SaveXaml, then passed to each
        /// column as the total when the grid is written.
        /// </summary>
        private int totalRowWidth_;

        /// <summary>
        /// Relative to the current directory; every preview overwrites it.
        /// </summary>
        private readonly string OUTPUT_FILE = ".\\tmp.xaml";

        /// <summary>
        /// Passed to each column's ToXAML and emptied before each lane row is written.
        /// </summary>
        private Dictionary<string, int> itemPostfix_ = new Dictionary<string, int>();

        public static readonly int TAB_WIDTH = 4;
        public static readonly int WINDOW_WIDTH = 1024;
        /// <summary>
        /// Subtracted, together with the 50-pixel header row, from 768 before the remaining height
        /// is split among lanes.
        /// </summary>
        public static readonly int TOP_HEIGHT = 200;
        public static readonly int VIEW_DELTA = 4;

        /// <summary>
        /// Static, so every caller of WriteLine shares one nesting level; WriteTemplate sets it to
        /// 13 at the start of each save.
        /// </summary>
        public static int indent_ = 0;
        /// <summary>
        /// Height of one lane row, set in SaveXaml before any row definition is written.
        /// </summary>
        public static int rowHeight_ = 0;

        public MainWindow()
        {
            InitializeComponent();

            // Default template path, relative to the current directory, used until the user picks
            // another file.
            UpperTemplateFile.Text = @"RaceDayTemplate.txt";

            // The six text columns hold what PreviewLB shows for each slot of a column, in the
            // same order in which AddColumn and Load_Click pass their values.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("TopLeft", typeof(string));
            dataTable.Columns.Add("TopRight", typeof(string));
            dataTable.Columns.Add("Main", typeof(string));
            dataTable.Columns.Add("BottomLeft", typeof(string));
            dataTable.Columns.Add("BottomRight", typeof(string));
            dataTable.Columns.Add("Action", typeof(string));
            previewSet_ = new DataSet();
            previewSet_.Tables.Add(dataTable);
            PreviewLB.DataContext = previewSet_;

            // Entries go into the combos in this order, so reordering this list changes which item
            // each combo index selects in Add_Click.
            mainItems_.Add(new UIImage("Avatar", "Avatar", 65));
            mainItems_.Add(new UILabel("Avg Lap", "AverageTime", 195, 3));
            mainItems_.Add(new UILabel("Best Lap", "BestLapTime", 195, 3));
            mainItems_.Add(new UIImage("Car", "CarImage", 65));
            mainItems_.Add(new UIImage("Drift Lap", "DriftLap", 65));
            mainItems_.Add(new UILabel("FPS", "FPS", 195, 3));
            mainItems_.Add(new UIImage("Fuel", "FuelImage", 100));
            mainItems_.Add(new UILabel("Fuel Capacity", "FuelCapacity", 195));
            mainItems_.Add(new UILabel("Fuel Level", "FuelLevel", 195));
            mainItems_.Add(new UILabel("Fuel PCT", "FuelLevelPCT", 195));
            mainItems_.Add(new UILabel("Pos", "HeatPosition", 100));
            mainItems_.Add(new UILabel("Gap", "GapLeader", 195, 3));
            mainItems_.Add(new UILabel("Gap", "GapPosition", 195, 3));
            mainItems_.Add(new UILabel("Group", "Group", 100));
            mainItems_.Add(new UILabel("Heat Time", "TotalHeatTime", 195, 3));
            mainItems_.Add(new UILabel("Id", "Id", 100));
            mainItems_.Add(new UILabel("KPH", "KPH", 195, 3));
            mainItems_.Add(new UILabel("Lap", "Lap", 100));
            mainItems_.Add(new UILabel("Lap Time", "LapTime", 195, 3));
            mainItems_.Add(new UILabel("Led", "Led", 100));
            mainItems_.Add(new UILabel("Median Lap", "MedianTime", 195, 3));
            mainItems_.Add(new UILabel("MPH", "MPH", 195, 3));
            mainItems_.Add(new UILabel("Name", "Name", 0,true));
            mainItems_.Add(new UILabel("Name", "Nickname", 0,true));
            mainItems_.Add(new UILabel("Reaction", "ReactionTime",195, 3));
            mainItems_.Add(new UILabel("Seed", "Seed", 100));
            mainItems_.Add(new UILabel("Standing", "Standing", 195, 3));
            mainItems_.Add(new UIImage("State", "DriverStateImage", 65));
            mainItems_.Add(new UILabel("Total Laps", "TotalLaps", 195, 3));
            mainItems_.Add(new UILabel("Total Time", "TotalTime", 195, 3));
            mainItems_.Add(new UILabel("Total Ext Time", "TotalExtendedTime", 195, 3));

            // Each inset combo starts with "None" at index 0, which places every item one position
            // later than in mainItems_. MainColumn has no such entry, so its index maps straight
            // into mainItems_.
            TLInset.Items.Add("None");
            TRInset.Items.Add("None");
            BLInset.Items.Add("None");
            BRInset.Items.Add("None");

            for (int i = 0; i < mainItems_.Count;++i)
            {
                MainColumn.Items.Add(mainItems_[i].GetItemName());
                TLInset.Items.Add(mainItems_[i].GetItemName());
                TRInset.Items.Add(mainItems_[i].GetItemName());
                BLInset.Items.Add(mainItems_[i].GetItemName());
                BRInset.Items.Add(mainItems_[i].GetItemName());
            }

            MainColumn.SelectedIndex = 0;
            TLInset.SelectedIndex = 0;
            TRInset.SelectedIndex = 0;
            BLInset.SelectedIndex = 0;
            BRInset.SelectedIndex = 0;

            // Action follows the same pattern: "None" first, then one display string added right
            // after each UIAction. This keeps combo index i paired with actionItems_[i - 1].
            Action.Items.Add("None");

            actionItems_.Add(new UIAction("AddLapSections"));
            Action.Items.Add("Add Lap Sections");
            
            actionItems_.Add(new UIAction("AdjustDeslot"));
            Action.Items.Add("Adjust Deslots");

            actionItems_.Add(new UIAction("ChangeCar"));
            Action.Items.Add("Change Car");

            actionItems_.Add(new UIAction("ChangeDriver"));
            Action.Items.Add("Change Driver");

            actionItems_.Add(new UIAction("ChangeLapCount"));
            Action.Items.Add("Change Lap Count");

            Action.SelectedIndex = 0;
        }

        /// <summary>
        /// Turns an empty slot (null) into an empty string, so the preview row gets a blank cell
        /// instead of a null dereference.
        /// </summary>
        private string GetItemLabel(UIItem item)
        {
            if (item == null)
            {
                return "";
            }

            return item.GetLabel();
        }

        /// <summary>
        /// Appends one column to both the preview table and columns_, keeping their indexes
        /// aligned; a null inset or action leaves a blank cell. The action cell shows the action's
        /// item name, while the item cells show labels.
        /// </summary>
        private void AddColumn(UIItem mainItem,
                                UIItem tlInset,
                                UIItem trInset,
                                UIItem blInset,
                                UIItem brInset,
                                UIAction action)
        {
            string tlInsetLabel = GetItemLabel(tlInset);
            string trInsetLabel = GetItemLabel(trInset);
            string mainLabel = GetItemLabel(mainItem);
            string blInsetLabel = GetItemLabel(blInset);
            string brInsetLabel = GetItemLabel(brInset);
            string actionLabel = "";

            if (action != null)
            {
                actionLabel = action.GetItemName();
            }
            previewSet_.Tables[0].Rows.Add(tlInsetLabel,
                                            trInsetLabel,
                                            mainLabel,
                                            blInsetLabel,
                                            brInsetLabel,
                                            actionLabel);

            columns_.Add(new UIColumn(mainItem, tlInset, trInset, blInset, brInset, action));
        }

        /// <summary>
        /// Resolves the combo selections into catalog entries: an index above 0 in an inset or
        /// action combo means entry index - 1, so TLInset index 3 picks mainItems_[2]. Each inset
        /// and action combo that was used is reset to "None" after reading, while MainColumn keeps
        /// its choice.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            UIItem tlInset = null;
            if (TLInset.SelectedIndex > 0)
            {
                tlInset = mainItems_[TLInset.SelectedIndex - 1];
                TLInset.SelectedIndex = 0;
            }
            UIItem trInset = null;
            if (TRInset.SelectedIndex > 0)
            {
                trInset = mainItems_[TRInset.SelectedIndex - 1];
                TRInset.SelectedIndex = 0;
            }
            UIItem blInset = null;
            if (BLInset.SelectedIndex > 0)
            {
                blInset = mainItems_[BLInset.SelectedIndex - 1];
                BLInset.SelectedIndex = 0;
            }
            UIItem brInset = null;
            if (BRInset.SelectedIndex > 0)
            {
                brInset = mainItems_[BRInset.SelectedIndex - 1];
                BRInset.SelectedIndex = 0;
            }
            UIAction action = null;
            if (Action.SelectedIndex > 0)
            {
                action = actionItems_[Action.SelectedIndex - 1];
                Action.SelectedIndex = 0;
            }
            AddColumn(
                mainItems_[MainColumn.SelectedIndex],
                tlInset,
                trInset,
                blInset,
                brInset,
                action);
        }

        /// <summary>
        /// Moves the column at selectedIndex by shiftAmount places in both lists. For columns A, B,
        /// C with selectedIndex 1 and shiftAmount 1, removing B gives A, C, and inserting at 2
        /// gives A, C, B; with shiftAmount -1 the result is B, A, C. Callers must keep the target
        /// inside the list.
        /// </summary>
        private void DoShift(int selectedIndex, int shiftAmount)
        {
            UIColumn column = columns_[selectedIndex];
            columns_.RemoveAt(selectedIndex);
            columns_.Insert(selectedIndex + shiftAmount, column);

            // A DataRow that already belongs to the table cannot be inserted again, so its values
            // are copied into a fresh row first.
            DataRow copyRow = previewSet_.Tables[0].Rows[selectedIndex];
            DataRow newRow = previewSet_.Tables[0].NewRow();
            newRow.ItemArray = copyRow.ItemArray;
            // Rows added through Rows.Add or InsertAt are in the Added state, and Delete removes
            // an Added row from the collection at once. The insert index therefore counts the
            // remaining rows, just as it does for columns_.
            previewSet_.Tables[0].Rows[selectedIndex].Delete();
            previewSet_.Tables[0].Rows.InsertAt(newRow, selectedIndex + shiftAmount);
            // Keeps the moved column selected, so repeated clicks keep moving the same column.
            PreviewLB.SelectedIndex = selectedIndex + shiftAmount;
        }

        private void ShiftRight_Click(object sender, RoutedEventArgs e)
        {
            // Allowed only when a row exists after the selected one; with three rows, index 2
            // cannot move right. An index of -1 means nothing is selected.
            if ((PreviewLB.SelectedIndex >= 0) &&
                (PreviewLB.SelectedIndex < previewSet_.Tables[0].Rows.Count - 1) &&
                (previewSet_.Tables[0].Rows.Count > 1))
            {
                DoShift(PreviewLB.SelectedIndex, 1);
            }
        }

        private void ShiftLeft_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 cannot move left, and -1 (no selection) also fails this check.
            if (PreviewLB.SelectedIndex >= 1)
            {
                DoShift(PreviewLB.SelectedIndex, -1);
            }
        }

        /// <summary>
        /// Removes the same index from columns_ and from the table so the two stay aligned, then
        /// clears the selection.
        /// </summary>
        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            if (PreviewLB.SelectedIndex >= 0)
            {
                columns_.RemoveAt(PreviewLB.SelectedIndex);
                previewSet_.Tables[0].Rows.RemoveAt(PreviewLB.SelectedIndex);
                PreviewLB.SelectedIndex = -1;
            }
        }
        private void RemoveAll_Click(object sender, RoutedEventArgs e)
        {
            // Empties both lists together. Load_Click calls this with null arguments, which the
            // body never reads.
            previewSet_.Tables[0].Rows.Clear();
            columns_.Clear();
        }

        /// <summary>
        /// The chosen path goes into UpperTemplateFile, which WriteTemplate reads and SaveJSON
        /// records; cancelling keeps the previous path.
        /// </summary>
        private void UpperTemplate_Click(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = @"txt file (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog.Title = @"Select file to use for the upper area template";

            if (openFileDialog.ShowDialog() == true)
            {
                UpperTemplateFile.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Doubles each backslash so that a Windows path fits inside a JSON string; for example,
        /// C:\t.txt becomes C:\\t.txt.
        /// </summary>
        private string EscapeString(string value)
        {
            return value.Replace(@"\", @"\\");
        }

        /// <summary>
        /// Writes an object holding the template path and a columns array, and each column writes
        /// its own entry through ToJSON. The file name is the given path plus .json, so
        /// Autogen.xaml yields Autogen.xaml.json. Load_Click reads back the upper_template and
        /// columns keys.
        /// </summary>
        private void SaveJSON(string path)
        {
            string jsonPath = path + ".json";
            using(FileStream fs = new FileStream(jsonPath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                using(StreamWriter output = new StreamWriter(fs))
                {
                    output.WriteLine("{");
                    output.WriteLine("\"upper_template\": \""+EscapeString(UpperTemplateFile.Text)+"\",");
                    output.WriteLine("\"columns\": [");
                    for(int i = 0;i<columns_.Count;++i)
                    {
                        // A separator goes before every entry except the first, so the array has
                        // no trailing comma.
                        if(i!=0)
                        {
                            output.WriteLine(",");
                        }
                        columns_[i].ToJSON(output);
                    }
                    output.WriteLine("]");
                    output.WriteLine("}");
                }
            }
        }

        /// <summary>
        /// Works out the lane row height and the total column width, then writes the template
        /// followed by the generated grid. With NumLanes at 4, rowHeight_ is (768 - 200 - 50) / 4 =
        /// 129 after integer division. NumLanes must hold a value above zero for this division.
        /// </summary>
        private void SaveXaml(string path)
        {
            rowHeight_ = (768 - TOP_HEIGHT - 50) / NumLanes.Value.Value;
            totalRowWidth_ = 0;
            // Widths are first summed against WINDOW_WIDTH, and that total then serves as the
            // reference width for each column in the header and the rows.
            for (int i = 0;i<columns_.Count;++i)
            {
                totalRowWidth_ += columns_[i].GetWidth(WINDOW_WIDTH);
            }
            

            // FileMode.Create truncates any existing file, so a failed template read leaves the
            // file empty.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
            using (StreamWriter output = new StreamWriter(fs))
            {
                // The grid parts rely on the indentation that WriteTemplate sets, and none of them
                // is written if the template cannot be read.
                if (WriteTemplate(output))
                {
                    WriteGridHeader(output);
                    WriteColumnLabels(output);
                    WriteRows(output);
                    WriteEndOfFile(output);
                }
            }
        }

        /// <summary>
        /// Writes the JSON first and the XAML second, both from the same chosen path, so the two
        /// files sit side by side.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = @"Autogen.xaml";
            saveFileDialog.DefaultExt = ".xaml";
            saveFileDialog.Filter = @"Xaml Files (.xaml)|*.xaml";
            if (saveFileDialog.ShowDialog() == true)
            {
                SaveJSON(saveFileDialog.FileName);
                SaveXaml(saveFileDialog.FileName);
            }
        }
        private void Load_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = @"json file (*.json)|*.json|All files (*.*)|*.*";
            openFileDialog.Title = @"Load Saved File";

            if (openFileDialog.ShowDialog() == true)
            {
                // The decoded value is used only if it is a Hashtable; anything else counts as a
                // failed read.
                string text = File.ReadAllText(openFileDialog.FileName);
                Hashtable obj = JSON.JsonDecode(text) as Hashtable;
                ArrayList nodes = obj == null ? null : obj["columns"] as ArrayList;
                // A file that is not JSON, or has no columns list, leaves the current columns as
                // they are.
                if (nodes == null)
                {
                    MessageBox.Show("Failed to read saved file.", @"Load Error");
                    return;
                }
                // Clears the table and columns_ before loading, so the loaded columns start at
                // index 0 in both.
                RemoveAll_Click(null, null);
                UpperTemplateFile.Text = obj["upper_template"] as string;
                foreach(object value in nodes)
                {
                    Hashtable node = value as Hashtable;
                    string type = node == null ? null : node["type"] as string;
                    UIColumn column = type == "column" ? UIColumn.FromJSON(node, mainItems_, actionItems_) : null;
                    // Nodes that are not objects, whose type is not "column" or whose main item is
                    // unknown are skipped.
                    if (column != null)
                    {
                        // The row and the column are added together so that the table and columns_
                        // keep matching indexes.
                        previewSet_.Tables[0].Rows.Add(
                                                        column.GetTlInsetName(),
                                                        column.GetTrInsetName(),
                                                        column.GetItemName(),
                                                        column.GetBlInsetName(),
                                                        column.GetBrInsetName(),
                                                        column.GetActionName());
                        columns_.Add(column);
                    }
                }

            }
        }

        /// <summary>
        /// Writes the layout to OUTPUT_FILE and opens it in a PreviewWindow. If loading fails,
        /// PreviewWindow has already shown its error and no window appears.
        /// </summary>
        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            SaveXaml(OUTPUT_FILE);

            PreviewWindow preview = new PreviewWindow();

            if (preview.Load("", OUTPUT_FILE))
            {
                preview.Show();
            }
        }

        /// <summary>
        /// Writes indent_ - 1 spaces before the line, so an indent_ of 13 gives 12 spaces and an
        /// indent_ of 1 or less gives none.
        /// </summary>
        public static void WriteLine(StreamWriter output, string line)
        {
            for (int i = 0; i < (indent_ - 1); ++i)
            {
                output.Write(@" ");
            }
            output.WriteLine(line);
        }

        /// <summary>
        /// Raises indent_ twice, for &lt;Grid&gt; and for its children, and leaves it there.
        /// Starting from 13 after the template, &lt;Grid&gt; is written at 17, and the definitions,
        /// labels and rows at 21. It writes one column definition per column, one header row of
        /// height 50, and one row of rowHeight_ per lane.
        /// </summary>
        private void WriteGridHeader(StreamWriter output)
        {
           
            indent_ += TAB_WIDTH;
            WriteLine(output, @"<Grid>");
            indent_ += TAB_WIDTH;
            WriteLine(output, @"<Grid.ColumnDefinitions>");
            indent_ += TAB_WIDTH;
            for (int i = 0; i < columns_.Count; ++i)
            {
                WriteLine(output, @"<ColumnDefinition Width=""" + columns_[i].GetWidth(totalRowWidth_) +
                                    @""" />");
            }
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</Grid.ColumnDefinitions>");
            WriteLine(output, @"");
            WriteLine(output, @"<Grid.RowDefinitions>");
            indent_ += TAB_WIDTH;

            WriteLine(output, @"<RowDefinition Height=""50"" />");
            
            for (int i = 0; i < NumLanes.Value.Value; ++i)
            {
                WriteLine(output, @"<RowDefinition Height=""" + rowHeight_ + @""" />");
            }
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</Grid.RowDefinitions>");
            WriteLine(output, @"");
            // A zero-width button is written once, in column 0, after the row definitions.
            WriteLine(output, @"<Button Grid.Column=""0"" Width=""0"" Focusable=""False"" DataContext=""'key':'Space'"" Name=""Toggle_1"" />");
        }

        /// <summary>
        /// Each column's label goes into row 0, the 50-pixel header row, at the column's own grid
        /// index.
        /// </summary>
        private void WriteColumnLabels(StreamWriter output)
        {
            for (int i = 0; i < columns_.Count; ++i)
            {
                WriteLine(output, @"<Label Grid.Column=""" + i + 
                                        @""" Grid.Row=""0"" Background=""Transparent"" " +
                                        @"BorderBrush=""Transparent"" BorderThickness=""1"" " +
                                        @"FontSize=""30"" HorizontalContentAlignment=""Center"" " +
                                        @"VerticalContentAlignment=""Center"" Content=""" +
                                        columns_[i].GetLabel() + @""" Foreground=""White"" FontStyle=""Normal"" FontWeight=""Bold"" />");
            }
        }

        /// <summary>
        /// Writes every column's content for one lane row; the SortHeat check box decides whether
        /// "Position" or "Lane" is passed to each column.
        /// </summary>
        private void WriteRow(StreamWriter output, int row)
        {
            WriteLine(output, @"");
            for (int i = 0; i < columns_.Count; ++i)
            {
                if (SortHeat.IsChecked==true)
                {
                    columns_[i].ToXAML(output, itemPostfix_, row, i, totalRowWidth_,"Position");
                }
                else
                {
                    columns_[i].ToXAML(output, itemPostfix_, row, i, totalRowWidth_, "Lane");
                }
            }

        }

        /// <summary>
        /// Lane rows are numbered from 1 because grid row 0 holds the column labels, so a NumLanes
        /// of 4 writes rows 1 to 4. itemPostfix_ is emptied first, so entries added by one row's
        /// ToXAML calls do not carry into the next row.
        /// </summary>
        private void WriteRows(StreamWriter output)
        {
            for (int i = 0; i < NumLanes.Value.Value; ++i)
            {
                itemPostfix_.Clear();
                WriteRow(output, i+1);
            }
        }

        /// <summary>
        /// Closes five elements, lowering indent_ before each one: from 21, the tags land at 17,
        /// 13, 9, 5 and 1, so &lt;/Window&gt; gets no spaces. For the result to be well formed, the
        /// template must leave Window, Viewbox, Grid and DockPanel open, in that nesting.
        /// </summary>
        private void WriteEndOfFile(StreamWriter output)
        {
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</Grid>");
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</DockPanel>");
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</Grid>");
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</Viewbox>");
            indent_ -= TAB_WIDTH;
            WriteLine(output, @"</Window>");
        }

        /// <summary>
        /// Copies the template file as it stands, then sets indent_ to 13 rather than adding to it,
        /// so each save starts at the same level whatever an earlier save left behind. Any
        /// exception while reading, such as a missing file, shows a message and returns false.
        /// </summary>
        private bool WriteTemplate(StreamWriter output)
        {
            try
            {
                string text = System.IO.File.ReadAllText(UpperTemplateFile.Text);
                output.WriteLine(text);
                indent_ = 13;
                return true;
            }
            catch
            {
                MessageBox.Show("Failed to read upper template file.",@"Save Error");
                return false;
            }
        }
    }
}
