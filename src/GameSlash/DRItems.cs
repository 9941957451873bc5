/*
 * Parses an item row of eighteen tab-separated columns into read-only properties and exposes its
 * params as integers by key. The reads must follow the file's column order, which differs from the
 * order of the declarations.
 */
using System.Collections.Generic;
using System.Globalization;
using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 道具表。Ids 1 shield, 2 bomb, 3 power blade, 4 to bamboo, 5 slow, 6 coin, 7 freeze.
    /// TimeType 1 counted, 2 instant, 3 timed; Animation and EffectAnimation "0" for none.
    /// </summary>
    public class DRItems : IDataRow
    {
        public int Id { get; private set; }

        public string Name { get; private set; }

        public string Explain { get; private set; }

        public string IconInBottom { get; private set; }

        public string IconInBuy { get; private set; }

        public string StateIcon { get; private set; }

        public int Price { get; private set; }

        public int BuyNum { get; private set; }

        public int VideoNum { get; private set; }

        public int Time { get; private set; }

        public int TimeType { get; private set; }

        public string Animation { get; private set; }

        public string EffectAnimation { get; private set; }

        /// <summary>
        /// IsDrop, Unlock and IsFixed stay ints as parsed; no conversion to bool happens here.
        /// </summary>
        public int IsDrop { get; private set; }

        public int Unlock { get; private set; }

        public int Weight { get; private set; }

        public int IsFixed { get; private set; }

        public Dictionary<string, string> Params { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Name = columns[index++];
            Explain = columns[index++];
            IconInBottom = columns[index++];
            IconInBuy = columns[index++];
            StateIcon = columns[index++];
            Price = int.Parse(columns[index++]);
            BuyNum = int.Parse(columns[index++]);
            VideoNum = int.Parse(columns[index++]);
            Time = int.Parse(columns[index++]);
            TimeType = int.Parse(columns[index++]);
            Animation = columns[index++];
            EffectAnimation = columns[index++];
            // Params sits between EffectAnimation and IsDrop in the file, unlike its place among
            // the declarations, so reordering these reads shifts every later column.
            Params = DataTableParse.ParseParams(columns[index++]);
            IsDrop = int.Parse(columns[index++]);
            Unlock = int.Parse(columns[index++]);
            Weight = int.Parse(columns[index++]);
            IsFixed = int.Parse(columns[index++]);
        }

        public int GetIntParam(string key)
        {
            // Parses with the invariant culture so a value such as "-3" reads the same under any
            // device locale. A missing key throws KeyNotFoundException, and a non-integer value
            // throws FormatException.
            return int.Parse(Params[key], CultureInfo.InvariantCulture);
        }
    }
}
