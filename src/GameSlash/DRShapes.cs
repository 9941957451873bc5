using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 形状表。Only the id is read.
    /// </summary>
    public class DRShapes : IDataRow
    {
        public int Id { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            Id = int.Parse(dataRowText.Split('\t')[0]);
        }
    }
}
