/*
 * Free tutorial version of the item purchase window. It pauses the battle while open and resumes
 * it on close, hides the video and close buttons, and labels the price as free. It also rewires
 * the coin button so a click adds BuyNum to the stored count without spending gold.
 */
using GameSlash;
using static GameSlash.Logic;
using I2.Loc;
using SlashUIFramework;
using UnityEngine;

public class TutorialItemBuyUIContext : UIContext
{
    public TutorialItemBuyUIContext() : base(UINameConst.TutorialBuyItemUI, UIFormat.Battle_Message)
    {
        
    }
}

public class TutorialItemBuyUIForm : ItemBuyUIForm
{
    public GameObject ButtonCloseWindow;
    
    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIPause));
        mCoinButton.gameObject.SetActive(true);
        mVideoButton.gameObject.SetActive(false);
        ButtonCloseWindow.gameObject.SetActive(false);
        mCostGoldText.text = LocalizationManager.GetTranslation("Free", false);
        if(mCoinButton != null)
        {
            mCoinButton.onClick.RemoveAllListeners();
            mCoinButton.onClick.AddListener(OnTutorialBuyButtonClick);
        }
    }
    
    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIResume));
    }
    
    public void OnTutorialBuyButtonClick()
    {
        // Example: holding 2 with a BuyNum of 3 stores 5.
        int curNum = Items.GetItemNum(item.Id) + item.BuyNum;
        Items.SaveItemNum(item.Id, curNum);
        CloseSelf();
        GameEntry.Event.Fire(this, new BuyItemSuccessEvent(item.Id));
    }
}
