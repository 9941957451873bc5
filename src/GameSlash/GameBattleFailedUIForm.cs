/*
 * Drives the battle-failure menu. OnOpen reads the failure type from the window data and lays out
 * continue, skip and ad-variant nodes from the level's state. Most buttons only request an ad
 * tagged with this form's SerialId. The actual relive, replay, skip or stage retry runs in
 * _EventADComplete when the matching success event returns. Exits that can lose progress first
 * pass through a confirm box, and its tagged result comes back through _EventConfirmUI. Leaving
 * paths fire UIQuit, then close and reload, or switch to loading, two frames later.
 */
using Game;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using static GameSlash.Logic;
using SlashUIFramework;
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace GameSlash
{
    public class GameBattleFailedUIContext : SlashUIFramework.UIContext
    {
        public GameBattleFailedUIContext():base(UINameConst.BattleFailUI, SlashUIFramework.UIContext.UIFormat.Battle_Message)
        {

        }
    }
    public class GameBattleFailedUIForm : UGuiFormLogic
    {
        public Button ButtonContinue;
        public Button ButtonContinueAndTimes;
        public Image ImageBackground;
        public Transform NodeMenus;
        public Transform NodeNormal;
        public Transform[] NodeNormalADs;
        public Transform[] NodeSelectADs;
        public Transform NodeSkip;
        public TextMeshProUGUI[] TMPAddSliceTimes;
        /// <summary>
        /// Each tag travels with the confirm box and comes back in the confirm event, which tells
        /// _EventConfirmUI which exit was confirmed.
        /// </summary>
        private const string _EVENT_TAG_RETRY_STAGE = "retry_stage";
        private const string _EVENT_TAG_RETURN_STAGE = "return_stage";
        private const string _EVENT_TAG_RETURN_HOME = "return_home";

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // userData must be a BoxWindowData whose UserData holds a FailedType; otherwise these
            // casts throw.
            var uiData = (BoxWindowData)userData;
            var failedType = (BattleFailedEvent.FailedType)uiData.UserData;
            _InitUI(failedType);
            GameSoundManager.Instance.PlayUISound("Effect_UI_Failure",false);
            // Lifts the input mask one frame after opening.
            Observable.IntervalFrame(1).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                QuitMaskHandler();
            });
            // Both subscriptions are removed in OnClose.
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventADComplete);
            GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId, _EventConfirmUI);

        }

        private void _InitUI(BattleFailedEvent.FailedType type)
        {
            var levelData = Battle.LevelStaticData;
            ImageBackground.color = Battle.CurrBattlePhaseBKColor();
            for (int i = 0; i < TMPAddSliceTimes.Length; i++)
            {
                TMPAddSliceTimes[i].text = levelData.AddSliceTimes.ToString();
            }
            var currentLevelData = Battle.OldLevelData;
            // Skip is offered only while the level is unpassed and its failure count has reached
            // MaxFailedTimes. For example, with MaxFailedTimes 3, the third recorded failure shows
            // NodeSkip instead of NodeNormal.
            bool isSkip = !currentLevelData.HasPass() && currentLevelData.faliedTimes >= levelData.MaxFailedTimes;
            bool canAdd = Battle.CurrLevelCanAddSliceTimes();
            bool isAbyss = false;
            // A timing failure with no slice times left to add uses the abyss layout: both
            // continue buttons are hidden and the menus move up to Y 390.
            if(type == BattleFailedEvent.FailedType.Timing) {
                if(!canAdd) {
                    isAbyss = true;
                    ButtonContinue.gameObject.SetActive(false);
                    ButtonContinueAndTimes.gameObject.SetActive(false);
                }
            }
            if(!isAbyss) {
                // Exactly one continue button shows. The add-times button appears when adding is
                // allowed and 2 or fewer slices remain; for example, 2 remaining shows add-times
                // and 3 shows the plain button.
                bool btnContinueAndTimeActive = canAdd && Battle.GameBattleRemainSliceTimes.Value <= 2;
                ButtonContinue.gameObject.SetActive(!btnContinueAndTimeActive);
                ButtonContinueAndTimes.gameObject.SetActive(btnContinueAndTimeActive);
            }
            NodeSkip.gameObject.SetActive(isSkip);
            NodeNormal.gameObject.SetActive(!isSkip);
            UnityExtension.SetLocalPositionY(NodeMenus, isAbyss ? 390 : 0);
            // Select-mode entry shows the NodeSelectADs group; every other entry method shows
            // NodeNormalADs.
            bool isSelect = GameCommon.EnterBattleMethod == GameCommon.EnterMethod.select;
            for (int i = 0; i < NodeSelectADs.Length; i++)
            {
                NodeSelectADs[i].gameObject.SetActive(isSelect);
            }
            for (int i = 0; i < NodeNormalADs.Length; i++)
            {
                NodeNormalADs[i].gameObject.SetActive(!isSelect);
            }
            DoRestartById("playFailMenu");
        }

        /// <summary>
        /// These ad buttons only request an ad, keyed by phase id and this form's SerialId. The
        /// matching action runs in _EventADComplete.
        /// </summary>
        public void OnButtonJumpOverClick()
        {
            Logic.GameAD.PlayAD(Logic.GameAD.ADType.SkipLevel, Battle.LevelPhase.id, UIForm.SerialId);
        }

        public void OnButtonAddSliceTimesClick()
        {
            Logic.GameAD.PlayAD(Logic.GameAD.ADType.ReliveAndAddTimes, Battle.LevelPhase.id, UIForm.SerialId);
        }
        /// <summary>
        /// Replays straight away, with no ad and no video reward.
        /// </summary>
        public void OnButtonReplayNoAd()
        {
            _ReplayLevel();
        }
        public void OnButtonReplayClick()
        {
            Logic.GameAD.PlayAD(Logic.GameAD.ADType.ReplayLevel, Battle.LevelPhase.id, UIForm.SerialId);
        }

        public void OnButtonContinueClick()
        {
            Logic.GameAD.PlayAD(Logic.GameAD.ADType.Relive, Battle.LevelPhase.id, UIForm.SerialId);
        }

        public void OnButtonRetryStageClick()
        {
            // When the battle warns on quit, a tagged confirm box stands between the click and the
            // action. A confirmed retry still goes through the RetryStage ad.
            if(Battle.HasQuitWarring())
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Fail_RestartStage", _EVENT_TAG_RETRY_STAGE));
            }else
            {
                GameAD.PlayAD(GameAD.ADType.RetryStage, Battle.LevelPhase.id, UIForm.SerialId);
            }
            
        }

        public void OnButtonReturnStageClick()
        {
            if (Battle.HasQuitWarring())
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Pause_QuitStage", _EVENT_TAG_RETURN_STAGE));
            }
            else
            {
                 _ToStage();
            }
        }

        public void OnButtonToHomeClick()
        {
            if (Battle.HasQuitWarring())
            {
                BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Pause_QuitStage", _EVENT_TAG_RETURN_HOME));
            }
            else
            {
                _ToHome();
            }
        }

        /// <summary>
        /// Restarts the stage from its first level, levels[0] of the current phase, entered in
        /// select mode. The close and reload run two frames after UIQuit fires, and
        /// TakeUntilDisable drops them if the form is disabled before then.
        /// </summary>
        private void _RetryStage()
        {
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

        private void _ToHome()
        {
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Main));
            });
        }

        private void _ToStage()
        {
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Stage));
            });
        }

        /// <summary>
        /// Runs with no frame delay: closes, adds slice times to the current battle, then signals
        /// relive with a null sender.
        /// </summary>
        private void _AddSliceTimes()
        {
            _Close();
            Battle.AddSliceTimes();
            GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIRelive));
        }

        /// <summary>
        /// Relive goes through the Ready box, which receives the relive state and the level id.
        /// </summary>
        private void _ContinueBattle()
        {
            _Close();
            BattleWindowManager.Instance.ShowMessageBox(new ReadyUIContext(), new object[] { BridgeState.UIRelive, Battle.OldLevelData.id });
        }

        private void _ReplayLevel()
        {
            // The level is entered in restart mode before UIQuit fires. The reload two frames
            // later carries the same id with the true flag.
            GameCommon.EnterLevel(Battle.LevelStaticData.Id, GameCommon.EnterMethod.restart);
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
             Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleReloadEvent(Battle.LevelStaticData.Id,true));
            });
        }

        private void _JumpOverLevel()
        {
            Battle.SkipThisLevel();
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));
            // If the skip completes the phase, the stage-complete box opens at once. Otherwise the
            // next level id is read now, before the two-frame wait, and that level is entered in
            // convention mode.
            if(Battle.IsShowCompletePhase())
            {
                _Close();
                BattleWindowManager.Instance.ShowMessageBox(new GameStageCompleteUIContext(), null);
            }else
            {
                int nextLevelID = Battle.NextLevelID();
                Observable.IntervalFrame(2).Take(1).TakeUntilDisable(this).Subscribe(_ =>
                {
                    _Close();
                    GameEntry.Event.Fire(this, new BattleReloadEvent(nextLevelID));
                    GameCommon.EnterLevel(nextLevelID, GameCommon.EnterMethod.convention);
                });
            }

        }

        private void _Close()
        {
            BattleWindowManager.Instance.CloseMessageBox(this);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventADComplete);
            GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId, _EventConfirmUI);
            RewindAnimation();
        }

        private void _EventADComplete(object sender, GameFramework.Event.GameEventArgs e)
        {
            GameADCompleteEvent args = (GameADCompleteEvent)e;
            // Acts only on successful ads that this form requested, matched by the SerialId passed
            // to PlayAD.
            if (!args.isSuccess || args.UIFormID != UIForm.SerialId)
                return;
            switch (args.Type)
            {
                case GameAD.ADType.ReliveAndAddTimes:
                    // A video completion adds a pending reward with arguments (1, 2) before the
                    // action. SkipLevel and RetryStage add none, and other ad types are ignored.
                    if(args.isVideo)
                    {
                        Battle.AddWaitReward(1, 2);
                    }
                    _AddSliceTimes();
                    break;
                case GameAD.ADType.Relive:
                    if(args.isVideo)
                    {
                        Battle.AddWaitReward(1, 2);
                    }
                    _ContinueBattle();
                    break;
                case GameAD.ADType.ReplayLevel:
                    if(args.isVideo)
                    {
                        Battle.AddWaitReward(1, 2);
                    }
                    _ReplayLevel();
                    break;
                case GameAD.ADType.SkipLevel:
                    _JumpOverLevel();
                    break;
                case GameAD.ADType.RetryStage:
                    _RetryStage();
                    break;
            }
        }

        private void _EventConfirmUI(object sender, GameFramework.Event.GameEventArgs e)
        {
            var ev = (GameConfirmEventArgs)e;
            // A cancelled confirm does nothing. The tag picks the action, and any unknown tag
            // falls through.
            if (!ev.IsOk)
                return;
            switch (ev.Tag)
            {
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
    }
}
