using System;
using System.Globalization;
using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 参数表：one key and its value a row, read through the static getters once the table is loaded.
    /// A list value is comma-separated.
    /// </summary>
    public class DRParam : IDataRow
    {
        private string m_Key;
        private string m_Value;

        public int Id { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            m_Key = columns[index++];
            m_Value = columns[index++];
        }

        public static int GetIntParam(string key)
        {
            return int.Parse(GetValue(key), CultureInfo.InvariantCulture);
        }

        public static float GetFloatParam(string key)
        {
            return DataTableParse.ParseFloat(GetValue(key));
        }

        public static bool ContainsVal(string key, string value)
        {
            return Array.IndexOf(GetValue(key).Split(','), value) >= 0;
        }

        private static string GetValue(string key)
        {
            return GameEntry.DataTable.GetDataTable<DRParam>().GetDataRow(row => row.m_Key == key).m_Value;
        }
    }
}
