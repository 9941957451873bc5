/*
 * Builds dart data from the DRDarts table. GetDartDatas parses "id,x,y" strings into darts placed
 * at those points; GetDardData gives one dart at the origin.
 */
using UnityEngine;
using Entitas;
using GameFramework.DataTable;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Sharpes
        {
            /// <summary>
            /// 通过关卡ID获取该关卡的地图元素数据
            /// </summary>
            /// <returns></returns>
            public static LevelSharpData GetLevelMapData(int levelId)
            {
                return new LevelSharpData(levelId, 0, string.Empty, string.Empty, null);
            }

            /// <summary>
            /// 进入关卡初始化的匕首数据
            /// </summary>
            public static levelDartData[] GetDartDatas(string[] gears)
            {
                var dartDatas = new System.Collections.Generic.List<levelDartData>();
                for (int ix = 0; ix < gears.Length; ix++)
                {
                    string[] dataStr = gears[ix].Split(new string[] {","}, System.StringSplitOptions.None);
                    // Entries with fewer than three fields are skipped; extra fields are ignored.
                    // "2,1.5,-3" gives dart 2 at (1.5, -3).
                    if (dataStr.Length > 2)
                    {
                        // The numbers are read with the invariant culture, whatever the device's
                        // locale. Bad numbers throw.
                        Vector2 pos = new Vector2(float.Parse(dataStr[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(dataStr[2], System.Globalization.CultureInfo.InvariantCulture));
                        // The id is parsed with the current culture, unlike the coordinates above.
                        int dartID = int.Parse(dataStr[0]);

                        IDataTable<DRDarts> dartTable = GameEntry.DataTable.GetDataTable<DRDarts>();
                        DRDarts dataRow = dartTable.GetDataRow(dartID);
                        // A dart id with no table row is dropped, so the result can be shorter
                        // than gears.
                        if (dataRow != null)
                        {
                            levelDartData data = new levelDartData(dataRow.Id, dataRow.Type, dataRow.Image, dataRow.Radius, dataRow.Speed, pos, dataRow.CanSlash, dataRow.IgnoreObstacle, dataRow.Params);
                            dartDatas.Add(data);
                        }
                    }
                }

                return dartDatas.ToArray();
            }

            /// <summary>
            /// 从配置表中读取匕首数据。
            /// </summary>
            public static levelDartData GetDardData(int tableID)
            {
                IDataTable<DRDarts> dartTable = GameEntry.DataTable.GetDataTable<DRDarts>();
                DRDarts dataRow = dartTable.GetDataRow(tableID);
                if (dataRow != null)
                {
                    return new levelDartData(dataRow.Id, dataRow.Type, dataRow.Image, dataRow.Radius, dataRow.Speed, Vector2.zero, dataRow.CanSlash, dataRow.IgnoreObstacle, dataRow.Params);
                }
                // null when the id has no row.
                return null;
            }
        }
    }
}
