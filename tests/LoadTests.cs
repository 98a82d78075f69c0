/*
 * Round-trip tests for saved columns. Save writes a frame around UIColumn.ToJSON output into
 * memory, and Load decodes it with JSON.JsonDecode and rebuilds each column through
 * UIColumn.FromJSON. The items_ and actions_ fields are the catalog that names saved in the text
 * are resolved against when loading. The tests check that known names come back unchanged and that
 * unknown ones are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace DalneDex.Tests
{
    /// <summary>
    /// Save then Load: columns written as SaveJSON writes them, read back as Load_Click reads them.
    /// </summary>
    public class LoadTests
    {
        /// <summary>
        /// The second constructor argument is the name the getters report, as the asserts on
        /// "AverageTime" and "Lap" show.
        /// </summary>
        private readonly List<UIItem> items_ = new List<UIItem>
        {
            new UILabel("Avg Lap", "AverageTime", 195, 3),
            new UIImage("Car", "CarImage", 65),
            new UILabel("Lap", "Lap", 100),
        };
        private readonly List<UIAction> actions_ = new List<UIAction>
        {
            new UIAction("ChangeCar"),
        };

        /// <summary>
        /// The same frame as SaveJSON, with the template path escaped the way EscapeString does.
        /// </summary>
        private static string Save(string template, List<UIColumn> columns)
        {
            MemoryStream stream = new MemoryStream();
            // Disposing the writer flushes it; MemoryStream.ToArray still works on the closed
            // stream. The writer's default UTF-8 has no byte-order mark, so the text starts with
            // "{".
            using (StreamWriter output = new StreamWriter(stream))
            {
                output.WriteLine("{");
                // Doubling each backslash lets ParseString's \\ escape turn it back into one, so
                // C:\Race Day\... survives.
                output.WriteLine("\"upper_template\": \"" + template.Replace(@"\", @"\\") + "\",");
                output.WriteLine("\"columns\": [");
                for (int i = 0; i < columns.Count; ++i)
                {
                    // The comma goes before every column but the first, leaving no trailing comma
                    // for ParseArray to reject.
                    if (i != 0)
                    {
                        output.WriteLine(",");
                    }
                    columns[i].ToJSON(output);
                }
                output.WriteLine("]");
                output.WriteLine("}");
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private List<UIColumn> Load(string text, out string template)
        {
            Hashtable obj = JSON.JsonDecode(text) as Hashtable;
            template = obj["upper_template"] as string;
            List<UIColumn> columns = new List<UIColumn>();
            foreach (Hashtable node in (ArrayList)obj["columns"])
            {
                // Nodes whose "type" is not "column" are skipped, and a null from FromJSON is
                // filtered out just below.
                UIColumn column = node["type"] as string == "column" ? UIColumn.FromJSON(node, items_, actions_) : null;
                if (column != null)
                {
                    columns.Add(column);
                }
            }
            return columns;
        }

        [Fact]
        public void SavedColumnsLoadBack()
        {
            // The two columns place items in different slots and leave different slots null.
            List<UIColumn> saved = new List<UIColumn>
            {
                new UIColumn(items_[0], items_[1], null, items_[2], null, actions_[0]),
                new UIColumn(items_[2], null, items_[0], null, items_[1], null),
            };
            string template;

            // A path with backslashes and a space exercises the escaping in Save.
            List<UIColumn> loaded = Load(Save(@"C:\Race Day\RaceDayTemplate.txt", saved), out template);

            Assert.Equal(@"C:\Race Day\RaceDayTemplate.txt", template);
            Assert.Equal(2, loaded.Count);
            for (int i = 0; i < saved.Count; ++i)
            {
                Assert.Equal(saved[i].GetItemName(), loaded[i].GetItemName());
                Assert.Equal(saved[i].GetTlInsetName(), loaded[i].GetTlInsetName());
                Assert.Equal(saved[i].GetTrInsetName(), loaded[i].GetTrInsetName());
                Assert.Equal(saved[i].GetBlInsetName(), loaded[i].GetBlInsetName());
                Assert.Equal(saved[i].GetBrInsetName(), loaded[i].GetBrInsetName());
                Assert.Equal(saved[i].GetActionName(), loaded[i].GetActionName());
            }
        }

        [Fact]
        public void UnknownMainInsetAndActionNamesAreDropped()
        {
            string template;
            // The main item is known but the inset and the action are not; the asserts show they
            // load as empty names.
            List<UIColumn> loaded = Load(Save("t.txt", new List<UIColumn>
            {
                new UIColumn(items_[0], new UILabel("Gone", "Gone", 100), null, null, null, new UIAction("Pour")),
            }), out template);

            Assert.Equal("AverageTime", loaded[0].GetItemName());
            Assert.Equal("", loaded[0].GetTlInsetName());
            Assert.Equal("", loaded[0].GetActionName());

            // A column whose main item is unknown is dropped entirely, while the one after it
            // still loads.
            loaded = Load(Save("t.txt", new List<UIColumn>
            {
                new UIColumn(new UILabel("Gone", "Gone", 100), null, null, null, null, null),
                new UIColumn(items_[2], null, null, null, null, null),
            }), out template);

            Assert.Single(loaded);
            Assert.Equal("Lap", loaded[0].GetItemName());
        }
    }
}
