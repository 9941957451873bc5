/*
 * Drives the in-battle pause menu. OnOpen picks which buttons to show from the entry method and
 * shows debug-only tools when the SDK reports debug mode. Resume closes the form and resumes the
 * battle. Replay and stage retry can go through an ad whose tagged result returns via
 * _EventADComplete, and exits that warn on quit pass through a tagged confirm box handled in
 * _EventConfirmUI. Every exit force-quits the battle, fires UIQuit, and does its close and reload,
 * or loading switch, two frames later.
 */
using Game;
using Game.GameFramework.Extensions.UI;
using static GameSlash.Logic;
using SlashUIFramework;
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace GameSlash
{
    public class GameBattlePauseUIContext : SlashUIFramework.UIContext
    {
        public GameBattlePauseUIContext() : base(UINameConst.BattlePauseUI, SlashUIFramework.UIContext.UIFormat.Battle_Message)
        {

        }
    }
    public class GameBattlePauseUIForm : UGuiFormLogic
    {
        public Button ButtonReplay;
        public Button ButtonReplayAD;
        public Button ButtonRetryStage;
        public Button ButtonReturnStage;
        public Button ButtonUnLockAll;
        public Slider SliderFrameRate;
        private const string _EVENT_TAG_RETRY_STAGE = "retry_stage";
        private const string _EVENT_TAG_RETURN_STAGE = "return_stage";
        private const string _EVENT_TAG_RETURN_HOME = "return_home";
        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // Lifts the input mask one frame after opening. Both event subscriptions are removed
            // in OnClose.
            DoRestartById("playPause");
            Observable.IntervalFrame(1).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                QuitMaskHandler();
            });
            GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId, _EventConfirmUI);
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventADComplete);
            // The unlock-all button and the speed slider exist only in debug mode. The slider
            // starts at the current shared speed ratio.
            var isDebug = GameEntry.Sdk.IsDebugModel();
            ButtonUnLockAll.gameObject.SetActive(isDebug);
            SliderFrameRate.gameObject.SetActive(isDebug);
            if (isDebug)
            {
                SliderFrameRate.value = Contexts.sharedInstance.game.commonSpeedRatio.Ratio;
            }
            // Convention entry shows the stage retry and the ad-backed replay. Any other entry
            // method shows return-to-stage and the free replay.
            var isConvention = GameCommon.EnterBattleMethod == GameCommon.EnterMethod.convention;
            ButtonRetryStage.gameObject.SetActive(isConvention);
            ButtonReturnStage.gameObject.SetActive(!isConvention);
            ButtonReplay.gameObject.SetActive(!isConvention);
            ButtonReplayAD.gameObject.SetActive(isConvention);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventADComplete);
            GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId, _EventConfirmUI);
        }

        /// <summary>
        /// The form closes before the battle state changes to Resume.
        /// </summary>
        public void OnButtonResumeClick()
        {
            _Close();
            Battle.ChangeBattleState(Battle.BattleState.Resume);
        }

        public void OnButtonReplayClick()
        {
            // Free replay, with no ad.
            _ReplayLevel();
        }

        public void OnButtonReplayClickAD()
        {
            Logic.GameAD.PlayAD(Logic.GameAD.ADType.ReplayLevel, Battle.LevelPhase.id, UIForm.SerialId);
        }

        public void OnButtonRetryStageClick()
        {
            if(Battle.HasQuitWarring())
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Fail_RestartStage", _EVENT_TAG_RETRY_STAGE));
            }
            else
            {
                GameAD.PlayAD(GameAD.ADType.RetryStage, Battle.LevelPhase.id, UIForm.SerialId);
            }
        }

        public void OnButtonReturnStageClick()
        {
            if(Battle.HasQuitWarring())
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Pause_QuitStage", _EVENT_TAG_RETURN_STAGE));
            }else
            {
                _ToStage();
            }
        }

        public void OnButtonToHomeClick()
        {
            if(Battle.HasQuitWarring())
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Pause_QuitStage", _EVENT_TAG_RETURN_HOME));
            }else
            {
                _ToHome();
            }
        }

        /// <summary>
        /// Each of the four exit paths (_ReplayLevel, _RetryStage, _ToStage, _ToHome) first
        /// force-quits the running battle and fires UIQuit. The close and the reload or loading
        /// event follow two frames later, and TakeUntilDisable drops that step if the form is
        /// disabled first. Here the level is entered in restart mode before UIQuit.
        /// </summary>
        private void _ReplayLevel()
        {
            Battle.ForceQuitBattle();
            GameCommon.EnterLevel(Battle.LevelStaticData.Id, GameCommon.EnterMethod.restart);
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleReloadEvent(Battle.LevelStaticData.Id, true));
            });
        }

        /// <summary>
        /// Restarts the stage at levels[0] of the current level's phase, entered in select mode,
        /// after clearing the ad battle state.
        /// </summary>
        private void _RetryStage()
        {
            Battle.ForceQuitBattle();
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                Logic.GameAD.ClearBattle();
                var currPhase = Battle.LevelStaticData.Phase;
                var levels = Logic.GameLevelPhase.GetPhaseByID(currPhase);
                GameEntry.Event.Fire(this, new BattleReloadEvent(levels[0]));
                Logic.GameCommon.EnterLevel(levels[0], Logic.GameCommon.EnterMethod.select);
            });
        }

        private void _ToStage()
        {
            Battle.ForceQuitBattle();
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Stage));
            });
        }

        private void _ToHome()
        {
            Battle.ForceQuitBattle();
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Main));
            });
        }

        private void _Close()
        {
            BattleWindowManager.Instance.CloseMessageBox(this);
        }

        private void _EventConfirmUI(object sender, GameFramework.Event.GameEventArgs e)
        {
            var ev = (GameConfirmEventArgs)e;
            if (!ev.IsOk)
                return;
            switch (ev.Tag)
            {
                // A confirmed retry still requests the RetryStage ad; the stage and home exits run
                // directly.
                case _EVENT_TAG_RETRY_STAGE:
                    GameAD.PlayAD(GameAD.ADType.RetryStage, Battle.LevelPhase.id, UIForm.SerialId);
                    break;
                case _EVENT_TAG_RETURN_STAGE:
                    _ToStage();
                    break;
                case _EVENT_TAG_RETURN_HOME:
                    _ToHome();
                    break;
            }
        }

        /// <summary>
        /// Acts only on successful ads requested by this form. A video ReplayLevel first adds a
        /// pending reward with arguments (1, 2); RetryStage adds none.
        /// </summary>
        private void _EventADComplete(object sender, GameFramework.Event.GameEventArgs e)
        {
            GameADCompleteEvent args = (GameADCompleteEvent)e;
            if (!args.isSuccess || args.UIFormID != UIForm.SerialId)
                return;
            switch (args.Type)
            {
                case GameAD.ADType.ReplayLevel:
                    if(args.isVideo)
                    {
                        Battle.AddWaitReward(1, 2);
                    }
                    _ReplayLevel();
                    break;
                case GameAD.ADType.RetryStage:
                    _RetryStage();
                    break;
            }
        }

        /// <summary>
        /// Debug only: the slider value is written straight into the shared game speed ratio,
        /// limited only by the slider's own range.
        /// </summary>
        public void OnSliderFrameRate()
        {
            Contexts.sharedInstance.game.commonSpeedRatio.Ratio = SliderFrameRate.value;
        }

        /// <summary>
        /// Debug only: replaces the saved level records with one entry per table row, each marked
        /// passed once with 3 stars and no failures. A duplicate row Id would make Dictionary.Add
        /// throw.
        /// </summary>
        public void OnButtonUnLockALL()
        {
            var levels = GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows();
            System.Collections.Generic.Dictionary<int, GameData.Level> data = new System.Collections.Generic.Dictionary<int, GameData.Level>();
            for (int i = 0; i < levels.Length; i++)
            {
                GameData.Level level = new GameData.Level()
                {
                    faliedTimes = 0,
                    id = levels[i].Id,
                    isJumpOver = false,
                    maxStarCount = 3,
                    minSliceTimes = 1,
                    passTimes = 1,
                    playTimes = 1,
                };
                data.Add(level.id, level);
            }
            GameSlash.Logic.Data.Levels = data;
        }
    }
}
