/*
 * Looks up a dart row by id in the DRDarts data table and returns it; nothing else happens here.
 */
using Entitas;
using static GameSlash.GameData;
using GameFramework.DataTable;
using UnityEngine;

namespace GameSlash
{
    public static partial class Logic
    {
        /// <summary>
        /// 匕首相关
        /// </summary>
        public static class Dart
        {
            public static DRDarts GetDart(int id)
            {
                return GameEntry.DataTable.GetDataTable<DRDarts>().GetDataRow(id);
            }
        }
    }
}
