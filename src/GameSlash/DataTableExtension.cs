/*
 * Loads a data table by name alone: the name picks both the row class (GameSlash.DR plus the name)
 * and the asset, and the framework's loader gets both; an empty name or one with no such class
 * logs a warning and loads nothing.
 */
using GameFramework;
using UnityGameFramework.Runtime;

namespace GameSlash
{
    /// <summary>
    /// 数据表组件扩展
    /// </summary>
    public static class DataTableExtension
    {
        /// <summary>
        /// 加载数据表。The rows are of type GameSlash.DR{name}; the table is read from Utility.Asset.GetDataTableAsset.
        /// </summary>
        public static void LoadDataTable(this DataTableComponent dataTableComponent, string dataTableName, object userData = null)
        {
            if (string.IsNullOrEmpty(dataTableName))
            {
                Log.Warning("Data table name is invalid.");
                return;
            }

            // Example: "SliceEffect" gives "GameSlash.DRSliceEffect"; with no assembly in the
            // name, Type.GetType looks only in the calling assembly and the core library.
            System.Type dataRowType = System.Type.GetType(string.Format("GameSlash.DR{0}", dataTableName));
            if (dataRowType == null)
            {
                Log.Warning("Can not get data row type with data table name '{0}'.", dataTableName);
                return;
            }

            dataTableComponent.LoadDataTable(dataRowType, dataTableName, Utility.Asset.GetDataTableAsset(dataTableName), userData);
        }
    }
}
