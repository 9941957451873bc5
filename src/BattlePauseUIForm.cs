/*
 * Runs the in-battle pause window: opening it plays an in animation, fires a UIPause battle state
 * and shows the pass or unpass panel by the level's phase, plus test controls bound to the game's
 * speed ratio and reward status. Each exit button records a ClickTypeEnum and plays the out
 * animation; OnOutAnimComplete then fires UIResume, closes the window and acts on the recorded
 * choice. Quit and Restart fire UIQuit before the animation, Resume does not. Leaving a level in
 * an unpassed phase may first go through a confirm box, answered through ConfirmMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameFramework.Event;
using SlashUIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BattlePauseUIForm : Game.GameFramework.Extensions.UI.UGuiFormLogic
{
    [SerializeField] private GameObject mPausePanel;

    [SerializeField] private GameObject passPanel;
    [SerializeField] private GameObject unpassPanel;

    [SerializeField] private Slider tempSlider;
    [SerializeField] private Text tempSliderText;
    [SerializeField] private Toggle tempSlice;
    [SerializeField] private Toggle tempSliceArea;
    [SerializeField] private InputField tempInputField;
    
    public BattlePauseUIForm()
    {
    }
    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);

    }

    /// <summary>
    /// Set by each button path before the out animation and read by OnOutAnimComplete; it is not
    /// reset between opens and starts as Quit, the enum's first member.
    /// </summary>
    private ClickTypeEnum clickEnum;

    private GameSlash.DRLevels level;
    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        
        SlashUIFramework.BoxWindowData data = (SlashUIFramework.BoxWindowData)userData;
        level = data.UserData as GameSlash.DRLevels;
        
        DoRestartById("in");
        //游戏暂停
        UnloadPreviewUIForm();
        GameSlash.GameEntry.Event.Fire(this,new BattleStateEvent(BridgeState.UIPause));
        GameSlash.GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId,ConfirmMessage);
        
        SetPassState();

        // The slider holds the ratio divided by 8, so a ratio of 2 shows as 0.25; the listener
        // multiplies back by 8 and clamps negatives to 0, so a slider value of 0.5 sets a ratio of
        // 4.
        tempSlider.value = Contexts.sharedInstance.game.commonSpeedRatio.Ratio/8;
        tempSliderText.text = "" + Contexts.sharedInstance.game.commonSpeedRatio.Ratio;
        //测试UI滑动条
        tempSlider.onValueChanged.AddListener(sliderValue =>
        {
            var valNotZero = Math.Max(sliderValue * 8, 0);
            tempSliderText.text = "" + valNotZero;
            Contexts.sharedInstance.game.ReplaceCommonSpeedRatio(valNotZero);
        });

        var isSlice = Contexts.sharedInstance.game.rewardStatus.Status == RewardStatusComponent.RewardStatus.Slice;
        // Initial toggle states are set before the listeners are added, so opening the window does
        // not rewrite the reward status.
        tempSlice.isOn = isSlice;
        tempSliceArea.isOn = !isSlice;
        // The listener ignores isOn: any change of this toggle, on or off, sets Slice, and any
        // change of the area toggle sets SliceArea.
        tempSlice.onValueChanged.AddListener(isOn =>
        {
            Contexts.sharedInstance.game.ReplaceRewardStatus(RewardStatusComponent.RewardStatus.Slice);
        });
        tempSliceArea.onValueChanged.AddListener(isOn =>
        {
            Contexts.sharedInstance.game.ReplaceRewardStatus(RewardStatusComponent.RewardStatus.SliceArea);
        });
           
        tempInputField.onValueChanged.AddListener(text =>
        {
            tempSliderText.text = "" + text;
            float ratio;
            // Text that does not parse still shows in the label but leaves the speed ratio
            // unchanged.
            if (float.TryParse(text, out ratio))
            {
                Contexts.sharedInstance.game.ReplaceCommonSpeedRatio(ratio);
            }
        });
    }

    private void SetPausePanelActive(bool active)
    {
        mPausePanel.SetActive(active);
    }
    
    private void SetPassState()
    {
        var isPass = GameSlash.Logic.Common.IsPassPhase(level.Phase);
        passPanel.SetActive(isPass);
        unpassPanel.SetActive(!isPass);
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        // Shows the pause panel again so one hidden under a confirm box is visible on the next
        // open.
        SetPausePanelActive(true);
        GameSlash.GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId,ConfirmMessage);
        // OnOpen adds these listeners again.
        tempSlider.onValueChanged.RemoveAllListeners();
        tempSlice.onValueChanged.RemoveAllListeners();
        tempSliceArea.onValueChanged.RemoveAllListeners();
        tempInputField.onValueChanged.RemoveAllListeners();
    }

    //继续游戏
    public void OnResumeButtonClick()
    {
        ResumeBattle();
    }

    public void OnRestartButtonClick()
    {
        clickEnum = ClickTypeEnum.Restart;
        CleanUp();
        PlayOutAnimation();
    }

    public void OnChooseLevelButtonClick()
    {
        QuitBattle();
    }

    public void OnExitLevelButtonClick()
    {
        // The next level is the current level's index plus one, matched as text against the
        // Unpass_Attention param; an index of 3 checks for "4".
        var nextLevelId = GameSlash.Logic.Level.GetlevelIndex(level.Id) + 1;
        if (!GameSlash.Logic.Common.IsPassPhase(level.Phase) && GameSlash.DRParam.ContainsVal("Unpass_Attention", nextLevelId.ToString()))
        {
            // The pause panel is hidden under the confirm box; ConfirmMessage either closes this
            // window for the phase progress box or shows the panel again.
            SetPausePanelActive(false);
            SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(),
                new ConfirmParam(string.Empty, "Attention_Pause_QuitStage", string.Empty));
        }
        else
        {
            QuitBattle();
        }
    }

    private void ResumeBattle()
    {
        clickEnum = ClickTypeEnum.Resume;
        PlayOutAnimation();
    }

    private void QuitBattle()
    {
        clickEnum = ClickTypeEnum.Quit;
        CleanUp();
        PlayOutAnimation();
    }

    private void PlayOutAnimation()
    {
        DoRestartById("out");
    }

    private enum ClickTypeEnum
    {
        Quit,
        Restart,
        Resume,
    }

    /// <summary>
    /// UIResume is fired for every choice, so on Quit and Restart it follows the UIQuit that
    /// CleanUp fired before the animation.
    /// </summary>
    public void OnOutAnimComplete()
    {
        GameSlash.GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIResume));
        SlashUIFramework.BattleWindowManager.Instance.CloseMessageBox(this);
        
        switch (clickEnum)
        {
            case ClickTypeEnum.Quit:
                OnLeaveBattle();
                break;
            case ClickTypeEnum.Restart:
                GameSlash.GameEntry.Event.Fire(this, new GameSlash.GameRefreshBattle(level));
                break;
            case ClickTypeEnum.Resume:
                break;
        }
    }

    private void CloseSelf()
    {
        SlashUIFramework.BattleWindowManager.Instance.CloseMessageBox(this);
    }
    
    private void ConfirmMessage(object sender, GameEventArgs e)
    {
        Game.GameConfirmEventArgs content = e as Game.GameConfirmEventArgs;
        // Any confirm event received while open lands here; OK closes this window first, then
        // opens the phase progress box for the current level id.
        if (content.IsOk)
        {
            CloseSelf();
            SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new BattleFailPhaseProgressUIContext(),level.Id);
        }
        else
        {
            SetPausePanelActive(true);
        }
    }

    IEnumerator WaitOutAnimComplete(Action p)
    {
        yield return new WaitForSeconds(0.3f);

        if (p != null)
        {
            p();
        }
    }

    void OnLeaveBattle()
    {
        GameSlash.GameEntry.Event.Fire(this,new GameChangeToLoad(level));
    }

    void CleanUp()
    {
        GameSlash.GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
    }
}
