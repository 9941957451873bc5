using GameFramework.DataTable;
using UnityEngine;

namespace GameSlash
{
    /// <summary>
    /// 切割反馈表。A row shows for a cut of more than AreaMin and at most AreaMax percent; ids run
    /// from 0 with no gaps, as the callers index the table by position.
    /// </summary>
    public class DRFeedback : IDataRow
    {
        public int Id { get; private set; }

        public float AreaMin { get; private set; }

        public float AreaMax { get; private set; }

        public string Text { get; private set; }

        public Color TopColor { get; private set; }

        public Color BottomColor { get; private set; }

        public int FontSize { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            AreaMin = DataTableParse.ParseFloat(columns[index++]);
            AreaMax = DataTableParse.ParseFloat(columns[index++]);
            Text = columns[index++];
            TopColor = DataTableParse.ParseColor(columns[index++]);
            BottomColor = DataTableParse.ParseColor(columns[index++]);
            FontSize = int.Parse(columns[index++]);
        }
    }
}
