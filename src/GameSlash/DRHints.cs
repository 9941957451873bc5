using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 提示表。Loaded with the others; only the id is read.
    /// </summary>
    public class DRHints : IDataRow
    {
        public int Id { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            Id = int.Parse(dataRowText.Split('\t')[0]);
        }
    }
}
