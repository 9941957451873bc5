/*
 * Parses one shop row of six tab-separated columns, keeping the product id and image name as raw
 * strings.
 */
using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 商店表。WebItemID is the store's product id; Image is a sprite of atlas Main.
    /// </summary>
    public class DRShop : IDataRow
    {
        public int Id { get; private set; }

        public string WebItemID { get; private set; }

        public int RmbPrice { get; private set; }

        public string Name { get; private set; }

        public int Gold { get; private set; }

        public string Image { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            WebItemID = columns[index++];
            // RmbPrice and Gold are whole numbers; a decimal cell makes int.Parse throw
            // FormatException.
            RmbPrice = int.Parse(columns[index++]);
            Name = columns[index++];
            Gold = int.Parse(columns[index++]);
            Image = columns[index++];
        }
    }
}
