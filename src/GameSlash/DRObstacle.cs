/*
 * Parses an obstacle row of three columns and keeps its params private, exposing them only as
 * floats looked up by key.
 */
using System.Collections.Generic;
using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 障碍表。Anchor "0" is no anchor; Params holds RotationSpeed.
    /// </summary>
    public class DRObstacle : IDataRow
    {
        private Dictionary<string, string> m_Params;

        public int Id { get; private set; }

        public string Anchor { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Anchor = columns[index++];
            m_Params = DataTableParse.ParseParams(columns[index++]);
        }

        public float GetFloatParam(string key)
        {
            // Throws KeyNotFoundException when the row lacks the key; parsing is done by
            // DataTableParse.ParseFloat.
            return DataTableParse.ParseFloat(m_Params[key]);
        }
    }
}
