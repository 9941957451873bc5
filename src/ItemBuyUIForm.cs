/*
 * Item purchase window opened as a message box with an item row as its user data. On open it
 * decides whether the item is bought by watching a reward video or by paying gold, and shows the
 * matching button. A successful gold payment or a successful buy-item ad stores the item count,
 * broadcasts BuyItemSuccessEvent and closes the window. Closing plays an out animation and waits
 * before the box is removed.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework.Event;
using Game.GameFramework.Extensions.Resource;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using static GameSlash.Logic;
using I2.Loc;
using SlashUIFramework;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyUIForm : UGuiFormLogic
{
    
    public TextMeshProUGUI mCostGoldText;
    public TextMeshProUGUI mItemDesText;
    public Image mItemIconImage;
    public TextMeshProUGUI mItemNameText;
    public TextMeshProUGUI mItemNumText;
    
    public Button mCoinButton;
    public Button mVideoButton;
    /// <summary>
    /// Item being sold; set from BoxWindowData.UserData in OnOpen and used by every purchase path.
    /// </summary>
    protected DRItems item;
    protected int costGoldNum;

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    public void OnVideoButtonClick()
    {
        if (GameSlash.GameEntry.Sdk.IsRewardVideoReady())
        {
            GameSlash.GameEntry.Sdk.ShowRewardAD();
        }
        else
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(),"Tips_VideoUnready");
        }
    }
    

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        //设置资源栏
        var data = (BoxWindowData)userData;
        // A null userData leaves item as it was after an earlier open.
        if (data != null)
        {
            item = (DRItems)data.UserData;
        }
        ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(null, ResourceBarBackEnum.None, true,false));

        var checkVideoCoin = false;
        // The ad check on the price picks the mode: true hides the coin button and count and shows
        // only the video button, false does the reverse.
        checkVideoCoin = GameSlash.Logic.Ad.instance.CheckBuyItemCoinRewardVideoAD(item.Price);

        if (checkVideoCoin)
        {
            mCoinButton.gameObject.SetActive(false);
            mItemNumText.gameObject.SetActive(false);
            mVideoButton.gameObject.SetActive(true);
        }
        else
        {
            mCoinButton.gameObject.SetActive(true);
            mItemNumText.gameObject.SetActive(true);
            mVideoButton.gameObject.SetActive(false);
        }

        // Subscribed on every open and released in OnClose, so only an open window answers ad
        // results.
        GameEntry.Event.Subscribe(AdEventArgs.EventId,OnADEvent);

        if (item != null)
        {
            GameEntry.LocalizeComponent.SetLocalizeTerm(mItemNameText.gameObject, item.Name);
            mItemNumText.text = $"X{item.BuyNum.ToString()}";
            GameEntry.LocalizeComponent.SetLocalizeTerm(mItemDesText.gameObject, item.Explain);
            
            costGoldNum = item.Price;
            mCostGoldText.text = costGoldNum.ToString();
            
            mItemIconImage.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", item.IconInBuy);
        }
        DoRestartById("in");
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        ResourceBarManager.Instance.CloseResourceBar();
        GameEntry.Event.Unsubscribe(AdEventArgs.EventId,OnADEvent);
        ResourceBarManager.Instance.CloseResourceBar();
        RewindAnimation();
    }

    private void OnADEvent(object sender, GameEventArgs e)
    {
        var evt = (AdEventArgs)e;
        // Only successful buy-item ads count; the video path stores item.VideoNum and increments
        // the video purchase statistic.
        if (evt.type != GameSlash.Logic.Ad.AD_Type.Game_BuyItem || !evt.isSuccess)
        {
            return;
        }

        GameSlash.Logic.Statistics.instance.VideoBuyItemCount += 1;
        
        Items.SaveItemNum(item.Id,item.VideoNum);
        GameEntry.Event.Fire(this,new BuyItemSuccessEvent(item.Id));
        CloseSelf();
    }

    public void OnGoldBuyButtonClick()
    {
        // UpdateGold gets the negated price, e.g. a 50 gold item passes -50; a false result
        // refuses the purchase and shows the not-enough-gold tip.
        var updateGold = costGoldNum * -1;

        if (GameSlash.Logic.Common.UpdateGold(updateGold))
        {
            Items.SaveItemNum(item.Id, item.BuyNum);
            GameEntry.Event.Fire(this, new BuyItemSuccessEvent(item.Id));
            CloseSelf();
        }
        else
        {
            //货币不足
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_NotGoldNoshop");

        }
    }

    public void OnCloseButtonClick()
    {
        CloseSelf();
    }

    protected void CloseSelf()
    {
        DoRestartById("out");
        StartCoroutine(WaitAnimationClose());
    }
    
    protected IEnumerator WaitAnimationClose()
    {
        // Waits 0.3 s of real time, unaffected by time scale, so closing works even while battle
        // is paused, then releases the mask handler and closes the box.
        yield return new WaitForSecondsRealtime(0.3f);
        QuitMaskHandler();
        BattleWindowManager.Instance.CloseMessageBox(this);
    }
}
