/*
 * Offers a revive after a failed battle, with a countdown that ends in the failure screen. A
 * coroutine updates the seconds text and OnUpdate drains the fill image, both gated by the shared
 * timeState: OnUpdate turns Start into Timing, and pausing for a purchase, ad, restart or confirm
 * box freezes both. Reviving by coin or rewarded video closes the window and fires UIRelive;
 * closing or timing out shows the failed box; restart reloads a level or asks for confirmation
 * first. Closing the window itself resets the flags and state.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using GameFramework.Event;
using GameSlash;
using static GameSlash.Logic;
using SlashUIFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs the LifeItemsUI form name with the battle message format.
/// </summary>
public class BattleReliveUIContext : UIContext
{
    public BattleReliveUIContext() : base(UINameConst.LifeItemsUI, UIFormat.Battle_Message)
    {
    }
}

public class BattleReliveUIForm : Game.GameFramework.Extensions.UI.UGuiFormLogic
{
    [SerializeField] TextMeshProUGUI mTimeText;
    [SerializeField] TextMeshProUGUI mGoldText;
    [SerializeField] TextMeshProUGUI mDesText;
    [SerializeField] Image mTimeCdImage;
    private DRLevels level;
    private enum TimeStateEnum
    {
        None,
        Start,
        Timing,
        Pause,
        End,
    }

    /// <summary>
    /// Shared by the countdown coroutine, OnUpdate and the button and event handlers; only Timing
    /// advances either countdown.
    /// </summary>
    private TimeStateEnum timeState = TimeStateEnum.Start;

    [SerializeField] private Button mCoinButton;
    [SerializeField] private Button mVideoButton;

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    /// <summary>
    /// Set only when timing resumes after the counter has already reached zero under a pause; it
    /// then blocks coin purchase.
    /// </summary>
    private bool isTimeOut = false;
    /// <summary>
    /// Blocks a second video request while one is pending; cleared when the ad fails or the window
    /// closes itself.
    /// </summary>
    private bool isPlayAd = false;

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        DoRestartById("uiform_relive_in");
       
        BoxWindowData data = (SlashUIFramework.BoxWindowData)userData;
        if (data != null)
        {
            level = (GameSlash.DRLevels)data.UserData;
        }

        GameSlash.ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(null, ResourceBarBackEnum.None, true, false));
        //不同情况下调用
        timeState = TimeStateEnum.Start;
        mGoldText.text = DRParam.GetIntParam("Revive_Coin").ToString();
        var remainPrecent = Statistics.instance.GetRemainPrecent();
        var allPrecent = Statistics.instance.LevelStaticData.Percent;
        // SHAPE is the level's total percent minus what remains; for example, 100 and 30 give 70.
        GameEntry.LocalizeComponent.SetParam(mDesText,"SHAPE",(allPrecent-remainPrecent).ToString());
        
        // Exactly one of the two revive buttons is shown, chosen by the ad check.
        if (Ad.instance.CheckReliveRewardVideoAD())
        {
            mCoinButton.gameObject.SetActive(false);
            mVideoButton.gameObject.SetActive(true);
        }
        else
        {
            mCoinButton.gameObject.SetActive(true);
            mVideoButton.gameObject.SetActive(false);
        }

        // The coroutine starts while timeState is still Start and only polls until the first
        // OnUpdate sets Timing.
        this.StartCoroutine(TimeCountDown());
        // The battle shop's close button fires this event, which restarts the countdown.
        GameSlash.GameEntry.Event.Subscribe(GameSlash.GameReliveUIEventArgs.EventId,OnReliveTimeContinue);
        GameSlash.GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
        GameSlash.GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId,ConfirmMessage);
    }

    IEnumerator TimeCountDown()
    {
        int time = DRParam.GetIntParam("Revive_Time");
        // Counts down only while Timing; in any other state it polls every frame, so pausing
        // freezes the number, in the last second too. For example, a Revive_Time of 5 shows 5
        // down to 1, then ReliveFail runs about 5 s later.
        while (time > 0 || IsPause())
        {
            if (timeState == TimeStateEnum.Timing)
            {
                mTimeText.text = time.ToString();
                if (time <= 0)
                {
                    isTimeOut = true;
                }

                time--;
                yield return new WaitForSeconds(1f);
            }

            yield return new WaitForEndOfFrame();
        }

        ReliveFail();
    }

    private float cdTime;

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        switch (timeState)
        {
            case TimeStateEnum.Start:
                cdTime = DRParam.GetFloatParam("Revive_Time");
                timeState = TimeStateEnum.Timing;
                break;
            case TimeStateEnum.Timing:
                cdTime -= elapseSeconds;
                if (cdTime <= 0)
                {
                    cdTime = 0;
                }

                // cdTime is clamped at 0 so the fill never goes negative; with Revive_Time 5 and 2
                // seconds elapsed, the fill is 3 / 5 = 0.6. Pause has no case, so the fill holds.
                mTimeCdImage.fillAmount = cdTime / DRParam.GetFloatParam("Revive_Time");
                break;
            case TimeStateEnum.End:
                break;
        }
    }


    private void ReliveFail()
    {
        CloseSelf();
        BattleWindowManager.Instance.ShowMessageBox(new GameBattleFailedUIContext(), level);
    }


    public void OnCloseButtonClick()
    {
        // The countdown is not paused here; ReliveFail runs after a 0.3 second wait.
        DoRestartById("uiform_relive_out");

        this.StartCoroutine(OnOutAnimComplete());
    }

    public void OnBuyButtonClick()
    {
        if(isTimeOut)
            return;
        
        // IsEnoughCoin spends the gold when it succeeds, so the countdown pauses only after
        // payment; without enough gold a tip shows and timing goes on.
        if (IsEnoughCoin())
        {
            PauseTimeDown();

            OnRelive();
        }
        else
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_NotGoldNoshop");
            return;
        }
    }

    IEnumerator RestartBattle(int id)
    {
        GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
        DoRestartById("uiform_relive_out");
        yield return new WaitForSeconds(0.3f);
        // The level to restart is looked up by id in the DRLevels table after the 0.3 second out
        // animation wait.
        var restartLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
        GameEntry.Event.Fire(this, new GameSlash.GameRefreshBattle(restartLevel));
    }
    public void OnRestartButtonClick()
    {
        timeState = TimeStateEnum.Pause;

        var phaseMinLevel = Level.GetPhaseMinLevel(level.Phase);
        //重新挑战失败本phase的关卡
        if (!Common.IsPassPhase(level.Phase) )
        {
            // Past the phase's first level a blank confirm box asks first, answered in
            // ConfirmMessage; otherwise the level is at or before the phase minimum and the battle
            // restarts from that minimum.
            if (phaseMinLevel < level.Id)
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(),
                    new ConfirmParam(string.Empty, string.Empty, string.Empty));
            }
            else
            {
                this.StartCoroutine(RestartBattle(phaseMinLevel));
            }
        }
        else 
        {
            this.StartCoroutine(RestartBattle(level.Id));
        }
    }

    /// <summary>
    ///     金币复活
    /// </summary>
    private bool IsEnoughCoin()
    {
        // The cost is passed negative, so a Revive_Coin of 100 asks UpdateGold to subtract 100; a
        // relive is recorded only when that succeeds.
        var goldNum = -DRParam.GetIntParam("Revive_Coin");

        if (GameSlash.Logic.Common.UpdateGold(goldNum))
        {
            Statistics.instance.Relive();
            return true;
        }
      

        return false;
    }

    /// <summary>
    ///     广告复活
    /// </summary>
    public void OnVideoButtonClick()
    {
        if(isPlayAd)
            return;
        
        isPlayAd = true;
        
        if (!GameEntry.Sdk.IsRewardVideoReady())
        {
            isPlayAd = false;
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            return;
        }

        // The countdown pauses only once an ad is ready; OnADEvent resumes it if the ad fails.
        PauseTimeDown();
        
        GameEntry.Sdk.ShowRewardAD();
    }

    private void OnADEvent(object sender,GameEventArgs e)
    {
        var content = (AdEventArgs)e;
        if (content.type != Ad.AD_Type.Game_BuyItem)
        {
            return;
        }
        if (!content.isSuccess)
        {
            isPlayAd = false;
            ContinueTimeDown();
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            return;
        }
        // A successful video counts as a relive and also raises the video relive count before
        // reviving.
        Statistics.instance.Relive();
        Statistics.instance.VideoReliveCount++;
        OnRelive();
    }

    private void OnReliveTimeContinue(object sender, GameEventArgs e)
    {
        timeState = TimeStateEnum.Timing;
    }

    private void ContinueTimeDown()
    {
        timeState = TimeStateEnum.Timing;
    }

    private void PauseTimeDown()
    {
        timeState = TimeStateEnum.Pause;
    }

    bool IsPause()
    {
        return timeState == TimeStateEnum.Pause;
    }

    IEnumerator OnOutAnimComplete()
    {
        yield return new WaitForSeconds(0.3f);

        ReliveFail();
    }

    private void CloseSelf()
    {
        // None stops OnUpdate from touching the fill; OnOpen sets Start again on the next open.
        timeState = TimeStateEnum.None;
        isTimeOut = false;
        isPlayAd = false;
        BattleWindowManager.Instance.CloseMessageBox(this);
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        GameSlash.ResourceBarManager.Instance.CloseResourceBar();
        GameSlash.GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
        GameSlash.GameEntry.Event.Unsubscribe(GameSlash.GameReliveUIEventArgs.EventId,OnReliveTimeContinue);
        GameSlash.GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId,ConfirmMessage);
        RewindAnimation();
    }

    public void OnRelive()
    {
        CloseSelf();
        GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIRelive));
    }

    //中断普通选关 直接退出
    private void ConfirmMessage(object sender,GameEventArgs e)
    {
        Game.GameConfirmEventArgs content = e as Game.GameConfirmEventArgs;
        if (content.IsOk)
        {
            ReliveFail();
        }
        else
        {
            // Cancelling the restart confirm box resumes the countdown that OnRestartButtonClick
            // paused.
            timeState = TimeStateEnum.Timing;
        }
    }
}
