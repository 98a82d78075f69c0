/*
 * Declares what every column item provides: a name and a label, a width derived from a total row
 * width, and writers for XAML cells, for placed insets and for JSON.
 */
using System.IO;
using System.Collections.Generic;

namespace DalneDex
{
    public interface UIItem
    {
        string GetItemName();
        string GetLabel();
        int GetWidth(int totalRowWidth);
        void ToXAML(StreamWriter output, Dictionary<string,int> postfixDictionary, int row, int column, int totalRowWidth, string sortType);
        void ToXAMLInset(StreamWriter output, Dictionary<string, int> postfixDictionary, int row, int column,int totalRowWidth, string sortType, string horizontal, string vertical);
        void ToJSON(StreamWriter output);
    }
}
