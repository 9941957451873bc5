/*
 * Drives the main menu screen. Opening it clears the loading and resource-bar overlays, tints the
 * background for the current battle, plays the logo animation, and moves the menu animation from
 * its "start" sequence to its "play" sequence once the logo clip has run. Button handlers start a
 * level, open the stage, slice-effect and settings windows, or check the no-ads subscription. Pay
 * and ad-completion events are subscribed on open and unsubscribed on close; they update the
 * no-ads flag and report ad views to the SDK.
 */
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameFramework.Resource;
using static GameSlash.Logic;
using I2.Loc;
using SlashUIFramework;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.DemiLib;
using System;

namespace GameSlash
{
    public class MainUIForm : UGuiFormLogic
    {

        public Image ImageBackground;
        public Animation mLogoAnimation;

        public GameObject mRedTipObj;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameEntry.HideLoadingUI();
            LoadWindowManager.Instance.CloseLoading();
            ResourceBarManager.Instance.CloseResourceBar();
            _InitUI();
            // Interval with Take(1) fires once, 0.2 s after opening, to call QuitMaskHandler;
            // TakeUntilDisable drops it if the form is disabled before then.
            Observable
                .Interval(TimeSpan.FromSeconds(0.2f))
                .TakeUntilDisable(this)
                .Take(1)
                .Subscribe(_ => QuitMaskHandler());

            // These handlers stay registered until OnClose removes them, so pay and ad results are
            // handled only while the menu is open.
            GameEntry.Event.Subscribe(PayEventArgs.EventId, OnPayMessage);
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventADComplete);
        }

        private void _InitUI()
        {
            ImageBackground.color = GameLevelPhase.CurrBattleBKColor();
            // Animation.Stop rewinds the clip, so Play starts the logo from its first frame even
            // when the form is reopened mid-animation.
            if (mLogoAnimation.isPlaying)
            {
                mLogoAnimation.Stop();
            }
           mLogoAnimation.Play();

            DoRestartById("start");
            // The wait is the logo clip's length, so the "play" sequence begins as the logo
            // finishes.
            StartCoroutine(WaitStartAnimationDone(mLogoAnimation.clip.length));
            ShowRedTip();
        }

        private IEnumerator WaitStartAnimationDone(float time)
        {
            // Real time is used, so a paused or scaled Time.timeScale doesn't stretch the delay.
            yield return new WaitForSecondsRealtime(time);

            DoRestartById("play");
        }

        /// <summary>
        /// Shows the red marker while GameSliceEffect.isUnLockNew is set; OnButtonSliceClick
        /// cancels that flag and then calls this again, which hides it.
        /// </summary>
        private void ShowRedTip()
        {
            if (GameSliceEffect.isUnLockNew)
                mRedTipObj.SetActive(true);
            else
                mRedTipObj.SetActive(false);
        }

        void OnPayMessage(object sender, GameFramework.Event.GameEventArgs e)
        {
            PayEventArgs ee = (PayEventArgs)e;
            // Only a successful payment of the Sub type changes state, and the SDK property then
            // receives the text "True".
            if (ee.isSuccess)
            {
                if (ee.payType == PayType.Sub)
                {
                    Data.NoADs = true;
                    GameEntry.Sdk.SetUserProperty("is_noAds", true.ToString());
                }
            }
        }

        public void OnButtonBattleClick()
        {
            // The ad type and enter method depend on whether the level's phase was already passed;
            // _EventADComplete later maps the ad type chosen here to a "from" value.
            int level = GameLevel.CurrBattleLevelID();
            DRLevels first = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(level);
            if (GameLevelPhase.HasPassPhase(first.Phase))
            {
                GameAD.PlayAD(GameAD.ADType.StageSelectLevel, first.Phase);
                GameCommon.EnterLevel(level, GameCommon.EnterMethod.select);
                GameEntry.Event.Fire(this, new GameToLoadingEvent(level));
            }
            else
            {
                // For a phase not yet passed, OpenNewStage is played when the phase is new and
                // RetryStage otherwise.
                GameAD.PlayAD(GameLevelPhase.IsNewPhase(first.Phase) ? GameAD.ADType.OpenNewStage : GameAD.ADType.RetryStage, first.Phase);
                GameCommon.EnterLevel(level, GameCommon.EnterMethod.convention);
                GameEntry.Event.Fire(this, new GameToLoadingEvent(level, false));
            }
        }

        public void OnButtonStageClick()
        {
            GameEntry.Event.Fire(this, new LoadingToStageEvent());
        }

        public void OnButtonSliceClick()
        {
            GameSliceEffect.CancelNewUnlock();
            ShowRedTip();
            BaseWindowMananger.Instance.ShowMessageBox(new SliceEffectUIContext(), null);
        }

        public void OnButtonSettingClick()
        {
            LoginWindowManager.Instance.ShowMessageBox(new SettingUIContext());
        }

        public void OnButtonADClick()
        {
            // The returned code is stored and picks the branch. Code 0 sets the no-ads flag and
            // shows the QC_GG tip, code 2 clears the flag and calls Sdk.subscript with the same
            // product id, and any other value shows the TS_GGSB tip.
            var code = GameEntry.Sdk.IsSubscript("happy.slicego.coins.0.99");
            GameCommon.QueryNoAdState = code;

            if (code == 0)
            {
                Data.NoADs = true;
                TipWindowManager.Instance.ShowTip(new TipUIContext(), "QC_GG");
            }
            else if (code == 2)
            {
                Data.NoADs = false;
                GameEntry.Sdk.subscript("happy.slicego.coins.0.99");

            }
            else
            {
                TipWindowManager.Instance.ShowTip(new TipUIContext(), "TS_GGSB");
            }
            // The property is sent for every code, so an unchanged flag is reported as well.
            GameEntry.Sdk.SetUserProperty("is_noAds", Data.NoADs.ToString());
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();

            GameEntry.Event.Unsubscribe(PayEventArgs.EventId, OnPayMessage);
            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventADComplete);
        }

        void _EventADComplete(object sender, GameFramework.Event.GameEventArgs e)
        {
            GameADCompleteEvent ee = (GameADCompleteEvent)e;
            // Failed or ignored ads are not reported.
            if (!ee.isSuccess || ee.isIgnore)
                return;

            // Each handled type sends the same event shape: isVideo picks the rewarded-video or
            // interstitial event name, and the case picks the source tag. Ad types other than
            // these three send nothing.
            switch (ee.Type)
            {
                case GameAD.ADType.StageSelectLevel:
                    GameEntry.Sdk.SendEvent(ee.isVideo ? "active_rewardvideo" : "active_interstitial", 
                        "enter_state", GameCommon.EnterLevelState, 
                        "from", "mainLevel",
                        "level", GameCommon.EnterLevelID);
                    break;
                case GameAD.ADType.OpenNewStage:
                    GameEntry.Sdk.SendEvent(ee.isVideo ? "active_rewardvideo" : "active_interstitial",
                        "enter_state", GameCommon.EnterLevelState,
                        "from", "newStage",
                        "level", GameCommon.EnterLevelID);
                    break;
                case GameAD.ADType.RetryStage:
                    GameEntry.Sdk.SendEvent(ee.isVideo ? "active_rewardvideo" : "active_interstitial",
                        "enter_state", GameCommon.EnterLevelState,
                        "from", "retryStage",
                        "level", GameCommon.EnterLevelID);
                    break;
            }
        }
    }
}
