/*
 * Parses one theme-unlock row: four integers, an int array for the reward, then four backdrop
 * colors.
 */
using GameFramework.DataTable;
using UnityEngine;

namespace GameSlash
{
    /// <summary>
    /// 主题解锁表，id 为 phase。Reward is {item id (0 = gold), count}.
    /// </summary>
    public class DRPhaseUnlock : IDataRow
    {
        public int Id { get; private set; }

        public int Stars { get; private set; }

        public int Price { get; private set; }

        public int RmbPrice { get; private set; }

        public int[] Reward { get; private set; }

        public Color BackTopColor { get; private set; }

        public Color BackBottomColor { get; private set; }

        public Color BackMainShapeColor { get; private set; }

        public Color BackButtonColor { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Stars = int.Parse(columns[index++]);
            Price = int.Parse(columns[index++]);
            RmbPrice = int.Parse(columns[index++]);
            // The array length comes from the cell, so nothing here ensures Reward has two
            // entries.
            Reward = DataTableParse.ParseIntArray(columns[index++]);
            // The colors are read in the order top, bottom, main shape, button; swapping columns
            // in the file would swap which property gets which color.
            BackTopColor = DataTableParse.ParseColor(columns[index++]);
            BackBottomColor = DataTableParse.ParseColor(columns[index++]);
            BackMainShapeColor = DataTableParse.ParseColor(columns[index++]);
            BackButtonColor = DataTableParse.ParseColor(columns[index++]);
        }
    }
}
