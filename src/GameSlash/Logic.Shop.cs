/*
 * Holds DRShop table rows and a list of ShopData that callers fill and clear. The table is read on
 * the first FixedShops or RollingShops access; every row goes into the rolling list, and the fixed
 * list starts empty.
 */
using System.Collections.Generic;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Shop
        {
            private static List<DRShop> fixedShops;
            private static List<DRShop> rollingShops;
            private static List<ShopData> shopDatas = new List<ShopData>();

            public static void AddShopData(ShopData data)
            {
                shopDatas.Add(data);
            }

            public static void ClearShopData()
            {
                shopDatas.Clear();
            }

            public static List<ShopData> ShopItems()
            {
                // Returns the live list, so callers see later adds and clears.
                return shopDatas;
            }

            public static List<DRShop> FixedShops
            {
                get
                {
                    if (fixedShops == null)
                    {
                        InitShops();
                    }
                    return fixedShops;
                }
            }

            public static List<DRShop> RollingShops
            {
                get
                {
                    if (rollingShops == null)
                    {
                        InitShops();
                    }
                    return rollingShops;
                }
            }

            private static void InitShops()
            {
                // Both lists are built together, so the first access to either property loads
                // both.
                var shops = GameEntry.DataTable.GetDataTable<DRShop>().GetAllDataRows();
                fixedShops = new List<DRShop>();
                rollingShops = new List<DRShop>();
                for (int i = 0; i < shops.Length; i++)
                {
                    var shop = shops[i];
                    rollingShops.Add(shop);
                }
            }
        }
    }
}
