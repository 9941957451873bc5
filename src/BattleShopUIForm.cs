/*
 * Runs the in-battle shop on top of the shared shop base: while open it hides the shared resource
 * bar and shows gold in its own text, refreshed on every resource bar refresh event. Closing it
 * shows the resource bar again and fires GameReliveUIEventArgs.
 */
using GameSlash;
using SlashUIFramework;
using TMPro;
using UnityEngine;


public class BattleShopUIContext : UIContext
{
    public BattleShopUIContext() : base(UINameConst.BattleShopUI, UIFormat.Battle_Message)
    {
        
    }
}



public class BattleShopUIForm : BaseShopUIForm
{
    [SerializeField] private TextMeshProUGUI mGoldText;

    public BattleShopUIForm()
    {
    }

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        GameEntry.Event.Subscribe(ResourceBarRefreshEventArgs.EventId,OnRefreshGold);
        ResourceBarManager.Instance.CloseResourceBar();
        mGoldText.text = GameSlash.Logic.Common.Gold.ToString();
    }

    private void OnRefreshGold(object sender,  GameFramework.Event.GameEventArgs e)
    {
        // The null check skips the update if the text reference is missing or destroyed.
        if (mGoldText !=null)
        {
            mGoldText.text = GameSlash.Logic.Common.Gold.ToString();
        }
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        GameEntry.Event.Unsubscribe(ResourceBarRefreshEventArgs.EventId,OnRefreshGold);
    }

    public void OnCloseButtonClick() 
    {
        //点击关闭商店直接开始游戏  无提示
        BattleWindowManager.Instance.CloseMessageBox(this);
        GameSlash.ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(null, ResourceBarBackEnum.None, true, false));
        // The relive window listens for this event and resumes its countdown.
        GameEntry.Event.Fire(this,new GameReliveUIEventArgs());
    }
}
