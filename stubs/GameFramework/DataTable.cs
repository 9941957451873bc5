// Stand-in for GameFramework's data tables: the row contract and the table of rows keyed by id.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameFramework.DataTable
{
    /// <summary>What each row class implements: its id, and filling itself from one line of the table.</summary>
    public interface IDataRow
    {
        int Id { get; }

        void ParseDataRow(string dataRowText);
    }

    public interface IDataTable<T> : IEnumerable<T> where T : IDataRow
    {
        int Count { get; }
        T this[int id] { get; }
        T GetDataRow(int id);
        T GetDataRow(Predicate<T> condition);
        T[] GetAllDataRows();
    }

    /// <summary>Rows in table order; ids must be unique.</summary>
    public sealed class DataTable<T> : IDataTable<T> where T : IDataRow
    {
        private readonly List<T> m_Rows = new List<T>();
        private readonly Dictionary<int, T> m_RowsById = new Dictionary<int, T>();

        public DataTable(IEnumerable<IDataRow> rows)
        {
            foreach (IDataRow row in rows)
            {
                m_RowsById.Add(row.Id, (T)row);
                m_Rows.Add((T)row);
            }
        }

        public int Count
        {
            get { return m_Rows.Count; }
        }

        public T this[int id]
        {
            get { return GetDataRow(id); }
        }

        public T GetDataRow(int id)
        {
            return m_RowsById.TryGetValue(id, out T row) ? row : default(T);
        }

        public T GetDataRow(Predicate<T> condition)
        {
            return m_Rows.Find(condition);
        }

        public T[] GetAllDataRows()
        {
            return m_Rows.ToArray();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
