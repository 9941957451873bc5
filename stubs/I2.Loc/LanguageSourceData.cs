// Stand-in for I2 Localization's LanguageSourceData: a table of terms, one translation a language.
using System.Collections.Generic;

namespace I2.Loc
{
    public class LanguageSourceData
    {
        public readonly List<string> Languages = new List<string>();
        private readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        // Tab-separated rows; "\n" in a cell stands for a line break.
        public LanguageSourceData(string table)
        {
            string[] rows = table.Replace("\r", "").Split('\n');
            string[] header = rows[0].Split('\t');
            for (int i = 1; i < header.Length; i++)
            {
                Languages.Add(header[i]);
            }
            for (int r = 1; r < rows.Length; r++)
            {
                string[] cells = rows[r].Replace("\\n", "\n").Split('\t');
                if (cells[0].Length > 0)
                {
                    terms[cells[0]] = cells;
                }
            }
        }

        // Null when the term or its translation in that language is missing.
        public string GetTranslation(string term, string language)
        {
            int column = Languages.IndexOf(language) + 1;
            if (term == null || column == 0 || !terms.TryGetValue(term, out string[] cells) || column >= cells.Length || cells[column].Length == 0)
            {
                return null;
            }
            return cells[column];
        }
    }
}
