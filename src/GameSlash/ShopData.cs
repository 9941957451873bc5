/*
 * Holds a shop item's id, name and price text; the constructor also looks up the DRShop row whose
 * WebItemID equals id, so the DRShop table must already be loaded.
 */
using GameFramework;

namespace GameSlash
{
    /// <summary>
    /// 商店数据
    /// </summary>
    public class ShopData
    {
        public string id;//商品id
        public string name;//商品名字
        public string price;//商品价格
        public DRShop shopTable;

        public ShopData(string id, string name, string price)
        {
            this.id = id;
            this.name = name;
            this.price = price;
            shopTable =  GameEntry.DataTable.GetDataTable<DRShop>().GetDataRow(dr => dr.WebItemID == id);

        }
    }
}
