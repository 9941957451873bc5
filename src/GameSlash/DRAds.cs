/*
 * Reads one tab-separated ad-table row into read-only properties, in column order: id, two play
 * switches, two float cooldowns, then Special.
 */
using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 广告表，id 为 Logic.GameAD.ADType。Special -1 allows the no-ad fallback without limit, else
    /// that many times a battle.
    /// </summary>
    public class DRAds : IDataRow
    {
        public int Id { get; private set; }

        public bool CanPlayReward { get; private set; }

        public bool CanPlayInsert { get; private set; }

        public float RewardCD { get; private set; }

        public float InsertCD { get; private set; }

        public int Special { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            // int.Parse and bool.Parse throw on a malformed cell, so one bad row fails the parse.
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            CanPlayReward = bool.Parse(columns[index++]);
            CanPlayInsert = bool.Parse(columns[index++]);
            RewardCD = DataTableParse.ParseFloat(columns[index++]);
            InsertCD = DataTableParse.ParseFloat(columns[index++]);
            // Read last, so a row with fewer than six columns throws IndexOutOfRangeException by
            // this point.
            Special = int.Parse(columns[index++]);
        }
    }
}
