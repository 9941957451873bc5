/*
 * Fills a row of shop slots from a list. Each child slot with a matching entry is shown and bound
 * to a new ShopItem, and the remaining slots are hidden.
 */
using System.Collections.Generic;
using static GameSlash.Logic;
using I2.Loc;
using SlashUIFramework;
using UnityEngine;

namespace GameSlash
{
    public class ShopItemGroup : MonoBehaviour
    {
        private List<ShopItem> mShopItems = new List<ShopItem>();

        public void InitShopping(List<ShopData> shops)
        {
            mShopItems.Clear();
            for (int i = 0, count = transform.childCount; i < count; i++)
            {
                var itemObj = transform.GetChild(i).gameObject;
                // With three children and two entries, slots 0 and 1 are shown and slot 2 is
                // hidden.
                if (i < shops.Count)
                {
                    itemObj.SetActive(true);
                    mShopItems.Add(new ShopItem(itemObj, shops[i]));
                }
                else
                {
                    itemObj.SetActive(false);
                }
            }
        }
    }
}
