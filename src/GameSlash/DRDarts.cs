/*
 * Parses a dart row from tab-separated columns. The params cell is the fourth column, read before
 * radius, speed and the two flags, which differs from the order the properties are declared in.
 */
using System.Collections.Generic;
using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 飞镖表。Type is a DartType value; Image is the dart's battle prefab; Params holds the
    /// kind's settings (ExplodeTime, ChildTableID, FissionTime, ...).
    /// </summary>
    public class DRDarts : IDataRow
    {
        public int Id { get; private set; }

        public int Type { get; private set; }

        public string Image { get; private set; }

        public float Radius { get; private set; }

        public float Speed { get; private set; }

        public bool CanSlash { get; private set; }

        public bool IgnoreObstacle { get; private set; }

        public Dictionary<string, string> Params { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Type = int.Parse(columns[index++]);
            Image = columns[index++];
            // Moving this read changes which cell each later property takes, so the column order
            // in the file must match these reads.
            Params = DataTableParse.ParseParams(columns[index++]);
            Radius = DataTableParse.ParseFloat(columns[index++]);
            Speed = DataTableParse.ParseFloat(columns[index++]);
            CanSlash = bool.Parse(columns[index++]);
            IgnoreObstacle = bool.Parse(columns[index++]);
        }

        /// <summary>
        /// Indexes the dictionary directly, so a key missing from the row throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public string GetStringParam(string key)
        {
            return Params[key];
        }
    }
}
