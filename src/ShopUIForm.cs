/*
 * Shows the shop as a scrolling list whose rows each hold up to three shop entries. The base form
 * loads the entries and sets up the list view on its first open only, refreshes the shown rows on
 * later opens, and supplies each row on demand. The derived form adds the resource bar on open and
 * removes it on close.
 */
using System.Collections;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using static GameSlash.Logic;
using SlashUIFramework;
using SuperScrollView;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopUIContext : UIContext
{
    public ShopUIContext() : base(UINameConst.ShopUI, UIFormat.UI_Form)
    {

    }
}

public class BaseShopUIForm : UGuiFormLogic
{
    protected GameObject[] mFixedShopItemsObject;

    [SerializeField]
    private LoopListView2 mShopListView;

    protected List<ShopData> mAllShops;
    protected int shopRows;
    readonly protected int shopItemGroup = 3;
    private bool isInit = false;

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        isInit = false;
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        // Entries are read only on the first open after OnInit; later opens reuse the same list.
        if (!isInit)
        {
            isInit = true;
            mAllShops = Shop.ShopItems();
            // Rows round up: 7 entries give 7 / 3 = 2 with remainder 1, so 3 rows. Vertical
            // scrolling is then enabled only when there are more than 2 rows.
            shopRows = mAllShops.Count / shopItemGroup;
            if ((mAllShops.Count % shopItemGroup) > 0)
            {
                ++shopRows;
            }
            mShopListView.InitListView(shopRows, OnGetItemByIndex);
        }
        else
        {
            mShopListView.RefreshAllShownItem();
        }

        //滚动区域
        mShopListView.ScrollRect.vertical = shopRows > 2;
        // The mask is released after 0.3 s of scaled game time.
        StartCoroutine(AnimationComplete()); 
    }

    IEnumerator AnimationComplete()
    {
         yield return new WaitForSeconds(0.3f);
         QuitMaskHandler();
    }
    /// <summary>
    /// Builds row index from the existing entries between index*3 and index*3+2; with 7 entries,
    /// row 2 takes only entry 6. A negative index yields no item.
    /// </summary>
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0)
        {
            return null;
        }
        LoopListViewItem2 item = listView.NewListViewItem("ShopItems");
        ShopItemGroup itemScript = item.GetComponent<ShopItemGroup>();
        List<ShopData> data = new List<ShopData>();
        for (int i = 0; i < shopItemGroup; i++)
        {
            int index2 = index * shopItemGroup + i;
            if (index2 < mAllShops.Count)
            {
                data.Add(mAllShops[index2]);
            }
        }
        itemScript.InitShopping(data);
        return item;
    }
}

public class ShopUIForm : BaseShopUIForm
{
    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(LoginWindowManager.Instance, ResourceBarBackEnum.Pop, true, false));
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        ResourceBarManager.Instance.CloseResourceBar();
    }
}
