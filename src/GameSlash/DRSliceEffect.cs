using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 刀光表。Ids 1..N are the blade trails in order; UnlockStars rises with the id, from 0.
    /// </summary>
    public class DRSliceEffect : IDataRow
    {
        public int Id { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Icon { get; private set; }

        public int UnlockStars { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Name = columns[index++];
            Description = columns[index++];
            Icon = columns[index++];
            UnlockStars = int.Parse(columns[index++]);
        }
    }
}
