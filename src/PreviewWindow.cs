/*
 * Loads a XAML file into live objects and shows them in a window. Load picks the file, hands it to
 * LoadXaml, and keeps the result in window_, wrapping it in a new Window when the root object is
 * not a Window itself. Show, ShowDialog and Win all use window_, so Load must have returned true
 * before they are called. LoadXaml streams the file's nodes through a XamlObjectWriter and,
 * alongside it, keeps a stack of Frame records that follows the object, member and name being
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xaml;
using System.Xml;


namespace DalneDex
{
    public class PreviewWindow
    {
        private Window window_;


        public bool Load(string startDir, string xamlFile)
        {
            // The path relative to startDir is tried first, and the bare xamlFile otherwise. With
            // an empty startDir, as Preview_Click passes, the combined path begins with "//".
            string localFile = startDir + @"//" + xamlFile;
            object content;
            if (System.IO.File.Exists(localFile))
            {
                // Exists locally
                content = LoadXaml(startDir, localFile);
            }
            else
            {
                // Doesn't exist locally.
                content = LoadXaml(startDir, xamlFile);
            }

            // A null result means LoadXaml failed and has already shown its messages.
            if (content != null)
            {
                window_ = content as Window;

                if (window_ == null)
                {
                    // This is not a Window, so we can use it to wrap the content.  
                    window_ = new Window();
                    window_.Content = content;
                }

                return true;
            }

            return false;
        }

        public Window Win
        {
            get { return window_; }
        }

        public void Show()
        {
            window_.Show();
        }

        public void ShowDialog()
        {
            window_.ShowDialog();
        }

        private object LoadXaml(string startDir, string strURI)
        {
            // Create the stack for all current states
            try
            {
                // Holds one Frame per open object, pushed at StartObject or GetObject and popped
                // at EndObject, so Peek always returns the innermost object.
                Stack<Frame> trackStack = new Stack<Frame>();

                using (XmlReader xmlReader = XmlReader.Create(strURI))
                {
                    using (XamlXmlReader xamlReader = new XamlXmlReader(xmlReader))
                    {
                        // A writer which serializes the parsed input stream.
                        XamlObjectWriter xamlWriter = new XamlObjectWriter(xamlReader.SchemaContext);

                        // Go through all elements in the XML file.
                        while (xamlReader.Read())
                        {
                            // Write the node.
                            xamlWriter.WriteNode(xamlReader);

                            // Every node is written to xamlWriter first, and the writer builds the
                            // objects; this switch only updates the frame stack.
                            switch (xamlReader.NodeType)
                            {
                                case XamlNodeType.StartObject:
                                    Frame trackState = new Frame();
                                    trackState.Type = xamlReader.Type;
                                    trackStack.Push(trackState);
                                    break;

                                // A GetObject node reads an existing value of the parent's current
                                // member, such as a collection property, so its type comes from
                                // that member rather than from the reader.
                                case XamlNodeType.GetObject:
                                    Frame trackStateGet = new Frame();
                                    trackStateGet.Type = trackStack.Peek().Member.Type;
                                    trackStack.Push(trackStateGet);
                                    break;

                                case XamlNodeType.StartMember:
                                    trackStack.Peek().Member = xamlReader.Member;
                                    break;

                                case XamlNodeType.EndMember:
                                    trackStack.Peek().Member = null;
                                    break;

                                // The writer's Result is recorded on the frame before the frame is
                                // popped.
                                case XamlNodeType.EndObject:
                                    trackStack.Peek().Instance = xamlWriter.Result;
                                    trackStack.Pop();
                                    break;

                                // GetAliasedProperty finds the type's property that stands for
                                // x:Name. A value written to that property, or to x:Name directly,
                                // is recorded as the frame's Name.
                                case XamlNodeType.Value:
                                    XamlMember prop = trackStack.Peek().Type.GetAliasedProperty(XamlLanguage.Name);

                                    // Also track if there is a Name associated with this element.
                                    if (trackStack.Peek().Member == prop || trackStack.Peek().Member == XamlLanguage.Name)
                                    {
                                        trackStack.Peek().Name = xamlReader.Value as string;
                                    }
                                    break;
                            }
                        }
                        // After the last node, the writer's Result is the root object of the file.
                        object result = xamlWriter.Result;
                        xamlReader.Close();
                        xamlWriter.Close();

                        // Result is the deserialized object from XAML.
                        return result;
                    }
                }
            }
            catch (Exception exp)
            {
                // Any failure while reading or building objects shows the path that was tried and
                // the exception, then returns null.
                MessageBox.Show("Can not load request xaml file: install path='" + startDir + "', xamlFile='" + strURI + @"'", "XAML Load Error");
                MessageBox.Show("Actual error:  " + exp.ToString(), "XAML Load Error");
                return null;
            }
        }

        /// <summary>
        /// Parse state for one open object: its XAML type, the member being set, any name found,
        /// and the built instance.
        /// </summary>
        private class Frame
        {
            public XamlType Type { get; set; }
            public XamlMember Member { get; set; }
            public string Name { get; set; }
            public object Instance { get; set; }
        }
    }
}
