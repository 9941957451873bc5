// Stand-in for UnityGameFramework's DataTableComponent: loads text tables into rows and keeps them by row type.
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<Type, object> m_DataTables = new Dictionary<Type, object>();

        /// <summary>The table of rows of type T, or null while it has not been loaded.</summary>
        public IDataTable<T> GetDataTable<T>() where T : IDataRow
        {
            return m_DataTables.TryGetValue(typeof(T), out object dataTable) ? (IDataTable<T>)dataTable : null;
        }

        /// <summary>
        /// Loads the text asset and makes one row of dataRowType from each line that is not blank and does not
        /// start with '#'. The result comes as a LoadDataTableSuccess or LoadDataTableFailure event.
        /// </summary>
        public void LoadDataTable(Type dataRowType, string dataTableName, string dataTableAssetName, object userData)
        {
            EventComponent eventComponent = GameFrameworkEntry.GetComponent<EventComponent>();
            GameFrameworkEntry.GetComponent<ResourceComponent>().LoadAsset(dataTableAssetName, new LoadAssetCallbacks(
                (assetName, asset, duration, data) =>
                {
                    try
                    {
                        m_DataTables[dataRowType] = Parse(dataRowType, ((TextAsset)asset).text);
                    }
                    catch (Exception exception)
                    {
                        eventComponent.Fire(this, new LoadDataTableFailureEventArgs(dataTableName, dataTableAssetName, exception.GetBaseException().ToString(), userData));
                        return;
                    }

                    eventComponent.Fire(this, new LoadDataTableSuccessEventArgs(dataTableName, dataTableAssetName, userData));
                },
                (assetName, status, errorMessage, data) =>
                {
                    eventComponent.Fire(this, new LoadDataTableFailureEventArgs(dataTableName, dataTableAssetName, errorMessage, userData));
                }));
        }

        private static object Parse(Type dataRowType, string text)
        {
            List<IDataRow> rows = new List<IDataRow>();
            foreach (string line in text.Split('\n'))
            {
                string dataRowText = line.TrimEnd('\r');
                if (dataRowText.Trim().Length == 0 || dataRowText.StartsWith('#'))
                {
                    continue;
                }

                IDataRow row = (IDataRow)Activator.CreateInstance(dataRowType);
                row.ParseDataRow(dataRowText);
                rows.Add(row);
            }

            return Activator.CreateInstance(typeof(DataTable<>).MakeGenericType(dataRowType), rows);
        }
    }
}
