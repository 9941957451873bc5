/*
 * Binds one shop entry to its item GameObject. It finds the gold, price and icon children by name,
 * fills them from the ShopData row, and wires the item's button to add the row's gold amount. A
 * null entry leaves the object unbound, with no text set and no click handler.
 */
using static GameSlash.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameSlash
{
    public class ShopItem
    {
        private GameObject mItemObject;
        private ShopData mShopData;

        private TextMeshProUGUI mGoldText;
        private TextMeshProUGUI mPriceText;
        private Image mIconImage;
        public ShopItem(GameObject itemObj, ShopData shop)
        {
            mItemObject = itemObj;
            mShopData = shop;
            if (shop == null)
            {
                return;
            }

            InitComponent();
            RefreshItem();
        }

        private void InitComponent()
        {
            if (mItemObject != null)
            {
                // GetComponentsInChildren includes the item itself. Names must match exactly, and
                // a later child with a duplicate name replaces an earlier match.
                var trans = mItemObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < trans.Length; i++)
                {
                    if (trans[i].name == "Text_Gold")
                    {
                        mGoldText = trans[i].GetComponent<TextMeshProUGUI>();
                    }
                    else if (trans[i].name == "Text_Money")
                    {
                        mPriceText = trans[i].GetComponent<TextMeshProUGUI>();
                    }
                    else if (trans[i].name == "Image_Icon")
                    {
                        mIconImage = trans[i].GetComponent<Image>();
                    }
                }


                var button = mItemObject.GetComponentInChildren<Button>();
                // ShopItemGroup builds a new ShopItem on the same GameObjects each time it is
                // refreshed, so old listeners are cleared and only this entry's handler remains.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OnShopItemClick);
            }

        }

        private void OnShopItemClick()
        {
            Common.UpdateGold(mShopData.shopTable.Gold);
        }

        private void RefreshItem()
        {
            // Each field is null-checked because a missing child leaves it unset.
            if (mGoldText != null)
            {
                mGoldText.text = mShopData.shopTable.Gold.ToString();
            }

            if (mPriceText != null)
            {
                // The price is passed as the "Money" parameter of the text's localized term rather
                // than written directly.
                GameEntry.LocalizeComponent.SetParam(mPriceText, "Money", mShopData.price);
            }

            if (mIconImage != null)
            {
                mIconImage.sprite = GameAtalasResource.Instance.GetSprite("Main", mShopData.shopTable.Image);
            }
        }
    }
}
