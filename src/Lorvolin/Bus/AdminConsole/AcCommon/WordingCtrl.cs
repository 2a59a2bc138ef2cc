using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// The texts of the user interface, read from word files: CSV lines of id, Japanese text and
    /// English text.
    /// </summary>
    public class WordingCtrl
    {
        public enum LanguageType
        {
            JAPANESE = 0,
            ENGLISH = 1,
        }

        #region Field
        private Dictionary<int, string> m_Words = new Dictionary<int, string>();
        #endregion

        #region Method
        /// <summary>
        /// Reads the texts of one language from every file; 0 on success, -1 when a file is
        /// missing or a line is not "id,japanese,english".
        /// </summary>
        public int LoadFile(int language, string[] files)
        {
            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    return -1;
                }
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    if (0 == line.Trim().Length)
                    {
                        continue;
                    }
                    string[] fields = CsvLine.Split(line);
                    int id;
                    if (3 != fields.Length || !int.TryParse(fields[0], out id))
                    {
                        return -1;
                    }
                    m_Words[id] = fields[1 + language];
                }
            }
            return 0;
        }

        /// <summary>
        /// The text of an id; empty for an unknown id.
        /// </summary>
        public string GetWord(int id)
        {
            string word;
            return m_Words.TryGetValue(id, out word) ? word : string.Empty;
        }
        #endregion
    }

    /// <summary>
    /// Fields of one CSV line; a field in double quotes may hold commas and doubled quotes.
    /// </summary>
    public static class CsvLine
    {
        public static string[] Split(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool bQuoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (bQuoted)
                {
                    if ('"' == c && i + 1 < line.Length && '"' == line[i + 1]) { sb.Append('"'); i++; }
                    else if ('"' == c) bQuoted = false;
                    else sb.Append(c);
                }
                else if ('"' == c) bQuoted = true;
                else if (',' == c) { fields.Add(sb.ToString()); sb.Length = 0; }
                else sb.Append(c);
            }
            fields.Add(sb.ToString());
            return fields.ToArray();
        }

        public static string Join(params string[] fields)
        {
            string[] quoted = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                string field = fields[i] ?? string.Empty;
                quoted[i] = (0 <= field.IndexOfAny(new char[] { ',', '"' })) ? "\"" + field.Replace("\"", "\"\"") + "\"" : field;
            }
            return string.Join(",", quoted);
        }
    }
}
