using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameSlash
{
    /// <summary>
    /// Cell formats shared by the data tables: numbers in the invariant culture, int lists as "a,b",
    /// params as "key=value;key=value" (an empty cell is no params), colours as #RRGGBB or #RRGGBBAA.
    /// </summary>
    internal static class DataTableParse
    {
        public static float ParseFloat(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        public static int[] ParseIntArray(string text)
        {
            string[] parts = text.Split(',');
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
            }

            return values;
        }

        public static Dictionary<string, string> ParseParams(string text)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (text.Length == 0)
            {
                return values;
            }

            foreach (string pair in text.Split(';'))
            {
                int separator = pair.IndexOf('=');
                values.Add(pair.Substring(0, separator), pair.Substring(separator + 1));
            }

            return values;
        }

        public static Color ParseColor(string text)
        {
            Color color;
            if (!ColorUtility.TryParseHtmlString(text, out color))
            {
                throw new FormatException(string.Format("'{0}' is not a colour.", text));
            }

            return color;
        }
    }
}
