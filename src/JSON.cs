/*
 * Turns JSON text into plain .NET objects by recursive descent. JsonDecode calls ParseValue, which
 * looks at the next non-blank character and hands off to the object, array, string, literal or
 * number reader; the object and array readers call ParseValue again for each member. Every reader
 * shares one text and a cursor index passed by ref, and each leaves the cursor just past what it
 * consumed. Accept and Expect skip whitespace before matching punctuation, so blanks between
 * tokens never matter. Any reader can throw FormatException, and JsonDecode catches it in one
 * place.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace DalneDex
{
    /// <summary>
    /// Reads the JSON that SaveJSON writes. An object comes back as a Hashtable, an array as an
    /// ArrayList, a string as a string, a number as a double, true and false as bool and null as
    /// null.
    /// </summary>
    public class JSON
    {
        /// <summary>
        /// Returns the decoded value, or null when the text is not JSON.
        /// </summary>
        public static object JsonDecode(string json)
        {
            try
            {
                // The cursor starts at 0 and moves forward only, through every reader in turn.
                int index = 0;
                object value = ParseValue(json, ref index);
                // Only whitespace may follow the value, so for "[1] x" the array parses but index
                // stops at "x" and the whole text is rejected.
                SkipWhitespace(json, ref index);
                if (index != json.Length)
                {
                    return null;
                }
                return value;
            }
            catch (FormatException)
            {
                // Every parse error below is a FormatException, so this one catch turns any
                // malformed input into the null result.
                return null;
            }
        }

        /// <summary>
        /// The character at index, or '\0' past the end of the text.
        /// </summary>
        private static char Peek(string json, int index)
        {
            if (index < json.Length)
            {
                return json[index];
            }
            // Returning '\0' lets callers look past the end without a bounds check: it starts no
            // value in ParseValue, is no number character in ParseNumber, and counts as a control
            // character in ParseString.
            return '\0';
        }

        private static void SkipWhitespace(string json, ref int index)
        {
            while (index < json.Length && char.IsWhiteSpace(json[index]))
            {
                ++index;
            }
        }

        /// <summary>
        /// Skips whitespace, then steps over the given text when it comes next.
        /// </summary>
        private static bool Accept(string json, ref int index, string text)
        {
            SkipWhitespace(json, ref index);
            if (string.CompareOrdinal(json, index, text, 0, text.Length) == 0)
            {
                index += text.Length;
                return true;
            }
            return false;
        }

        private static void Expect(string json, ref int index, string text)
        {
            if (!Accept(json, ref index, text))
            {
                throw new FormatException("Expected " + text + " at " + index);
            }
        }

        private static object ParseValue(string json, ref int index)
        {
            SkipWhitespace(json, ref index);
            // Only the first character picks object, array or string; anything else falls through
            // to the literals and then to ParseNumber.
            switch (Peek(json, index))
            {
                case '{':
                    return ParseObject(json, ref index);
                case '[':
                    return ParseArray(json, ref index);
                case '"':
                    return ParseString(json, ref index);
            }
            // Literals match as prefixes, so "trueX" yields true here and the stray "X" is left
            // for the caller to reject.
            if (Accept(json, ref index, "true"))
            {
                return true;
            }
            if (Accept(json, ref index, "false"))
            {
                return false;
            }
            if (Accept(json, ref index, "null"))
            {
                return null;
            }
            // Any other start, '\0' at the end of the text among them, lands here and fails
            // because no number characters follow.
            return ParseNumber(json, ref index);
        }

        private static Hashtable ParseObject(string json, ref int index)
        {
            Hashtable table = new Hashtable();
            Expect(json, ref index, "{");
            // Handles "{}" first, since the loop below demands at least one key.
            if (Accept(json, ref index, "}"))
            {
                return table;
            }
            do
            {
                // Keys must be quoted, so a trailing comma as in {"a":1,} fails here when
                // ParseString expects a quote.
                string key = ParseString(json, ref index);
                Expect(json, ref index, ":");
                // A repeated key overwrites the earlier value, so the last one wins.
                table[key] = ParseValue(json, ref index);
            }
            while (Accept(json, ref index, ","));
            Expect(json, ref index, "}");
            return table;
        }

        private static ArrayList ParseArray(string json, ref int index)
        {
            ArrayList list = new ArrayList();
            Expect(json, ref index, "[");
            // Handles "[]" first; after a comma the loop requires another value, so [1,] fails in
            // ParseNumber.
            if (Accept(json, ref index, "]"))
            {
                return list;
            }
            do
            {
                list.Add(ParseValue(json, ref index));
            }
            while (Accept(json, ref index, ","));
            Expect(json, ref index, "]");
            return list;
        }

        /// <summary>
        /// Reads a quoted string and turns its escapes back into the characters they stand for.
        /// Control characters, the end of the text among them, can't stand unescaped in a string.
        /// </summary>
        private static string ParseString(string json, ref int index)
        {
            StringBuilder builder = new StringBuilder();
            Expect(json, ref index, "\"");
            while (true)
            {
                // Reads and advances together; at the end of the text Peek gives '\0', which is
                // below ' ' and reports an unterminated string instead of reading past the end.
                char c = Peek(json, index++);
                if (c < ' ')
                {
                    throw new FormatException("Unterminated string at " + index);
                }
                if (c == '"')
                {
                    return builder.ToString();
                }
                if (c != '\\')
                {
                    builder.Append(c);
                    continue;
                }
                char escape = Peek(json, index++);
                switch (escape)
                {
                    case '"':
                    case '\\':
                    case '/':
                        builder.Append(escape);
                        break;
                    case 'b':
                        builder.Append('\b');
                        break;
                    case 'f':
                        builder.Append('\f');
                        break;
                    case 'n':
                        builder.Append('\n');
                        break;
                    case 'r':
                        builder.Append('\r');
                        break;
                    case 't':
                        builder.Append('\t');
                        break;
                    case 'u':
                        int code;
                        if (index + 4 > json.Length ||
                            !int.TryParse(json.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            throw new FormatException("Bad \\u escape at " + index);
                        }
                        builder.Append((char)code);
                        index += 4;
                        break;
                    default:
                        throw new FormatException("Bad escape at " + index);
                }
            }
        }

        private static double ParseNumber(string json, ref int index)
        {
            int start = index;
            // Takes the longest run of number characters without checking their order and leaves
            // the judgement to double.TryParse; "-1.5e3" gives -1500.
            while ("+-0123456789.eE".IndexOf(Peek(json, index)) >= 0)
            {
                ++index;
            }
            double number;
            // The invariant culture keeps '.' as the decimal point on any machine; an empty run,
            // from a character that starts no value, fails here.
            if (!double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("Bad value at " + start);
            }
            return number;
        }
    }
}
