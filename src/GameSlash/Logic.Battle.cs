/*
 * Runs one slicing battle as static state. Init loads the level record, its table row and the
 * phase record, then subscribes to game events; LoadBattleScene builds the scene and times it.
 * Slice events then drive _Slice until the cleared share reaches the level's Percent or the moves
 * run out. Results go back through GameLevel and GameLevelPhase into Logic.Data, while the UI
 * follows the reactive slice properties and fired events. UnLoadBattleScene or ForceQuitBattle
 * stores the phase record, sends level_complete analytics once and cleans up; ExitBattle clears
 * state kept between battles. Init must run first, since most members read LevelStaticData,
 * OldLevelData and LevelPhase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework.Event;
using SlashUIFramework;
using UniRx;
using UnityEngine;
using static GameSlash.GameData;

using GameSlash.Utility;

namespace GameSlash
{


    public static partial class Logic
    {
        public static class Battle
        {
            /// <summary>
            /// The states ChangeBattleState can store. Resume is never kept: that method fires its
            /// event and then stores Running instead.
            /// </summary>
            public enum BattleState
            {
                None,
                Begin,
                Running,
                Pause,
                Resume,
                End
            }

            private static GameObject _BattleGameObject;
            private static GameController _GameController;

            // 当前是否胜利
            public static bool isWin;

            public static DRLevels LevelStaticData;
            public static GameData.Level OldLevelData;
            public static GameData.Level NewLevelData;
            public static LevelPhase LevelPhase;

            /// <summary>
            /// Makes LogLevelCompleteStatistics send at most once per battle; _InitVar sets it back
            /// to false.
            /// </summary>
            private static bool _HasLogEvent;
            /// <summary>
            /// Per-battle ad counters, reset in _InitVar and reported in level_complete analytics.
            /// </summary>
            private static int _VideoSkipTimes;
            private static int _VideoADAddTimes;
            private static int _VideoReliveTimes;
            private static bool _PhaseHasComplete;
            private static float _BattleTotalTime;

            private static float _TotalPolyArea;
            private static float _RemainPolyArea;
            /// <summary>
            /// Level ids that already got extra moves in the loaded scene. The list is cleared on
            /// unload, so each loaded battle can add moves once.
            /// </summary>
            private static readonly List<int> _AddSliceTimesLevels = new List<int>(1);
            /// <summary>
            /// Ids of items used this battle, each at most once, with coin-type items left out.
            /// ReleaseItemList returns this same list, so changes made by the caller show up here.
            /// </summary>
            private static readonly List<int> _ReleaseItems = new List<int>(3);

            /// <summary>
            /// UI-facing counters. The private _SliceTimes, _RemainSliceTimes and _SlicePercent
            /// properties read and write through them, so every change, including the resets in
            /// _InitVar, reaches subscribers.
            /// </summary>
            public static IntReactiveProperty GameBattleSliceTimes = new IntReactiveProperty(0);
            public static IntReactiveProperty GameBattleRemainSliceTimes = new IntReactiveProperty(0);
            public static FloatReactiveProperty GameBattleSlicePercent = new FloatReactiveProperty(0f);

            private static BattleState _GameBattleState = BattleState.None;

            /// <summary>
            /// Reports 0 once any add-moves video has completed this battle, whatever moves remain.
            /// For example, 4 moves left after one such video reads as 0. Analytics sends this
            /// value as left_moves. The setter does nothing.
            /// </summary>
            public static int GameBattleRealRemainSliceTimes
            {
                get
                {
                    return _VideoADAddTimes > 0 ? 0 : _RemainSliceTimes;
                }
                private set
                {
                }
            }

            private static int _SliceTimes
            {
                get { return GameBattleSliceTimes.Value; }
                set { GameBattleSliceTimes.Value = value; }
            }

            private static int _RemainSliceTimes
            {
                get { return GameBattleRemainSliceTimes.Value; }
                set { GameBattleRemainSliceTimes.Value = value; }
            }


            private static float _SlicePercent
            {
                get { return GameBattleSlicePercent.Value; }
                set { GameBattleSlicePercent.Value = value; }
            }

            /// <summary>
            /// 初始化战斗，必须首先调用该方法
            /// </summary>
            public static void Init(int levelID)
            {
                // _InitVar runs before subscribing, so the handlers only ever see the new battle's
                // data.
                _InitVar(levelID);
                _GameBattleState = BattleState.None;
                _SubscribeEvent();
            }


            /// <summary>
            /// 加载战斗场景
            /// </summary>
            public static void LoadBattleScene()
            {
                // Needs Init first, because the controller is given LevelStaticData.Id.
                var battleAsset = GameBattleResource.BattleResource.GetAsset("Node_Game");
                _BattleGameObject = UnityEngine.Object.Instantiate(battleAsset) as GameObject;
                _GameController = _BattleGameObject.GetComponentInChildren<GameController>();
                _GameController.CurrentLvId = LevelStaticData.Id;

                // The per-frame subscription ends when the battle object is disabled; Unity
                // disables it as part of the Destroy in UnLoadBattleScene.
                Observable.EveryUpdate().TakeUntilDisable(_BattleGameObject).Subscribe((_) =>
                {
                    // Frames before the controller exists, or while it reports not running, add
                    // nothing, so pauses are left out of the reported duration.
                    if (_GameController == null || !_GameController.isRunning())
                    {
                        return;
                    }
                    // This adds each rendered frame's time while the battle runs.
                    _BattleTotalTime += Time.deltaTime;
                });
            }

            /// <summary>
            /// 使用道具
            /// 1、设置道具使用的时间
            /// 2、设置道具可以添加的物体和标记
            /// 3、播放道具释放效果
            /// </summary>
            public static ItemInfo ReleaseItem(int itemID)
            {
                // Looks up the item row, asks BattleLogicUtility to release the item for the row's
                // Time, then records the id through AddItem and returns the release info.
                DRItems item = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(itemID);
                ItemInfo itemInfo = BattleLogicUtility.ReleaseItem(itemID, item.Time);
                AddItem(itemID);
                return itemInfo;
            }

            public static List<int> ReleaseItemList()
            {
                return _ReleaseItems;
            }

            /// <summary>
            /// 统计道具使用情况
            /// </summary>
            public static void AddItem(int itemID)
            {
                DRItems item = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(itemID);
                if (item.TimeType == 2)
                {
                    // 如果是金币类型道具，则不统计
                    return;
                }
                // An id already in the list is ignored, so the list holds each used item once
                // however often it is used.
                if (!_ReleaseItems.Contains(itemID))
                {
                    _ReleaseItems.Add(itemID);
                }
            }

            public static void DelItem(int itemID)
            {
                // List.Remove takes out the first match; an id that is not listed is ignored.
                _ReleaseItems.Remove(itemID);
            }

            /// <summary>
            /// 卸载战斗场景
            /// </summary>
            public static void UnLoadBattleScene()
            {
                // Clearing here lets the next loaded battle add moves again.
                _AddSliceTimesLevels.Clear();
                // The phase record is stored before logging and destroying. The log itself is
                // skipped if an earlier call this battle, such as ForceQuitBattle, already sent
                // it.
                Logic.GameLevelPhase.UpdateLevelPhaseData(LevelPhase);
                LogLevelCompleteStatistics();
                
                UnityEngine.Object.Destroy(_BattleGameObject);

                _UnSubscribeEvent();
            }

            public static void ExitBattle()
            {
                // Resets per-battle ad counts and sets PreBattlePhaseID back to -1. The next
                // battle then raises repeatTimes even in the same phase. Pending rewards are
                // dropped.
                GameAD.ClearBattle();
                PreBattlePhaseID = -1;
                _WatiRewardList.Clear();
            }

            public static bool CurrLevelCanAddSliceTimes()
            {
                // True until AddSliceTimes has run for this level id in the loaded scene.
                return !_AddSliceTimesLevels.Contains(LevelStaticData.Id);
            }

            public static void AddSliceTimes()
            {
                if (!CurrLevelCanAddSliceTimes())
                {
                    return;
                }

                // Adds the table's AddSliceTimes to the remaining moves; for example, 2 left plus
                // 3 gives 5. _VideoADAddTimes is not raised here; only an ad completion in
                // _EventAD raises it.
                _RemainSliceTimes += LevelStaticData.AddSliceTimes;
                _AddSliceTimesLevels.Add(LevelStaticData.Id);
            }

            public static void AddWaitReward(int itemID, int count)
            {
                // Queues the id count times, so (5, 3) adds 5, 5, 5. A count of 0 or less adds
                // nothing.
                for (int i = 0; i < count; i++)
                {
                    _WatiRewardList.Add(itemID);
                }
            }

            public static int[] GetWaitReward()
            {
                // Drains the queue: it returns the queued ids and empties the list, so a second
                // call returns an empty array.
                int[] rewards = _WatiRewardList.ToArray();
                _WatiRewardList.Clear();
                return rewards;
            }

            public static void LogLevelCompleteStatistics(bool isGiveUp = false)
            {
                // finish_state is chosen in priority order: give-up "4", then any skip count "5",
                // then a loss "-1", else the star count from CurrentBattleStar. A give-up that was
                // also a skip reports "4".
                if (_HasLogEvent)
                {
                    return;
                }

                var param = new Dictionary<string, string>();
                param.Add("level", LevelStaticData.Id.ToString());
                if (isGiveUp)
                {
                    param.Add("finish_state", "4");
                }
                else if (_VideoSkipTimes > 0)
                {
                    param.Add("finish_state", "5");
                }
                else if (!isWin)
                {
                    param.Add("finish_state", "-1");
                }
                else
                {
                    param.Add("finish_state", CurrentBattleStar().ToString());
                }
                // active_count is the play count _InitVar already raised, so a first play reports
                // 1. first_success reads OldLevelData: _LevelComplete puts the raised pass count
                // only on NewLevelData, so this reflects the record before this battle.
                param.Add("active_count", OldLevelData.playTimes.ToString());
                param.Add("first_success", !OldLevelData.HasPass() ? "true" : "false");
                param.Add("used_moves", _SliceTimes.ToString());
                param.Add("left_moves", GameBattleRealRemainSliceTimes.ToString());
                param.Add("duration", _BattleTotalTime.ToString());
                param.Add("add_moves", _VideoADAddTimes.ToString());
                param.Add("revive", _VideoReliveTimes.ToString());

                GameEntry.Sdk.SendEvent("level_complete", param);
                // Set after sending, so later calls from unload or force quit in the same battle
                // return at once.
                _HasLogEvent = true;
            }

            /// <summary>
            /// stage_pass analytics for the phase just completed. pass_stars sums the best stars
            /// over the phase's played levels, and active_count is the phase's repeatTimes.
            /// </summary>
            private static void _LogLevelPhaseStatistics()
            {
                var param = new Dictionary<string, string>();
                param.Add("stage", LevelPhase.id.ToString());
                param.Add("pass_stars", GameLevelPhase.GetPhaseStarNum(LevelPhase.id).ToString());
                param.Add("active_count", LevelPhase.repeatTimes.ToString());
                GameEntry.Sdk.SendEvent("stage_pass", param);
            }

            private static void _Slice()
            {
                // The cleared share comes from the areas that _EventBattleSlice keeps: a total of
                // 100 with 35 remaining gives 0.65. This is float division, so a total of 0 yields
                // infinity or NaN rather than an exception.
                _SlicePercent = 1f - _RemainPolyArea / _TotalPolyArea;
                _SliceTimes++;
                _RemainSliceTimes--;
                // The win test comes before the out-of-moves test, so a last move that reaches
                // Percent wins. With Percent 80 and 0.81 cleared, 81 ≥ 80 completes even if
                // _RemainSliceTimes just reached 0.
                if (_SlicePercent * 100 >= LevelStaticData.Percent)
                {
                    _LevelComplete();
                }
                else if (_RemainSliceTimes == 0)
                {
                    // Only a remainder of exactly 0 fails. Moves added later through AddSliceTimes
                    // raise the remainder again before the next slice.
                    _LevelFailedMaxSlice();
                }
            }

            /// <summary>
            /// 游戏失败强制退出
            /// </summary>
            public static void ForceQuitBattle()
            {
                // Stores the raised play count and the phase record, then logs finish_state "4".
                // It does not destroy the scene or unsubscribe.
                Logic.GameLevel.UpdateLevelData(OldLevelData);
                Logic.GameLevelPhase.UpdateLevelPhaseData(LevelPhase);
                LogLevelCompleteStatistics(true);
            }

            public static Color CurrBattlePhaseBKColor()
            {
                return Logic.GameLevelPhase.GetPhaseBKColor(LevelStaticData.Phase);
            }

            public static void SkipThisLevel()
            {
                _LevelJumpOver();
            }

            public static bool IsShowCompletePhase()
            {
                // True only when this level is the last id in its phase list and the phase was not
                // passed when the battle began. _PhaseHasComplete is a snapshot taken in _InitVar.
                var phaseLevels = Logic.GameLevelPhase.GetPhaseByID(LevelStaticData.Phase);

                return !_PhaseHasComplete && phaseLevels[phaseLevels.Count - 1] == LevelStaticData.Id;
            }

            public static int NextLevelID()
            {
                // Capped at the table's highest id, so the last level returns itself: with 200
                // levels, 200 gives 200.
                return Math.Min(GameLevel.MaxLevelID(), LevelStaticData.Id + 1);
            }

            public static void ChangeBattleState(BattleState state)
            {
                // The state is stored before the switch. Resume is then overwritten with Running,
                // and an undefined value is stored before the switch throws.
                _GameBattleState = state;
                switch (state)
                {
                    case BattleState.None:
                        break;
                    case BattleState.Begin:
                        GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIStart));
                        break;
                    case BattleState.Running:
                        break;
                    case BattleState.Pause:
                        GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIPause));
                        break;
                    case BattleState.Resume:
                        GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIResume));
                        _GameBattleState = BattleState.Running;
                        break;
                    case BattleState.End:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("state", state, null);
                }
            }

            private static void _LevelFailedMaxSlice()
            {
                // Counts the loss on the old record and writes it back, then fires the max-slice
                // UI state before the failure event.
                OldLevelData.faliedTimes++;
                GameLevel.UpdateLevelData(OldLevelData);

                GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIMaxSlice));
                GameEntry.Event.Fire(null, new BattleFailedEvent(BattleFailedEvent.FailedType.MaxSlice));
            }

            private static void _LevelFailedSlice()
            {
                OldLevelData.faliedTimes++;
                GameLevel.UpdateLevelData(OldLevelData);
                // A loss from slicing an object pauses the UI instead of showing the max-slice
                // screen, and reports the SliceObject failure type.
                GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIPause));
                GameEntry.Event.Fire(null, new BattleFailedEvent(BattleFailedEvent.FailedType.SliceObject));
            }

            /// <summary>
            /// 结算跳关
            /// </summary>
            private static void _LevelJumpOver()
            {
                // Skipping only flags the old record and writes it back. No pass, stars or win are
                // set.
                OldLevelData.isJumpOver = true;
                GameLevel.UpdateLevelData(OldLevelData);
            }

            private static void _LevelComplete()
            {
                // 计算通关数据
                NewLevelData = new GameData.Level
                {
                    id = OldLevelData.id,
                    playTimes = OldLevelData.playTimes,
                    passTimes = OldLevelData.passTimes + 1,
                    faliedTimes = OldLevelData.faliedTimes
                };
                // A stored minimum of 0 means none recorded yet, so the first win takes this
                // battle's count. Later wins keep the smaller one: old 7, now 5 gives 5; old 4,
                // now 6 keeps 4.
                if (OldLevelData.minSliceTimes == 0)
                {
                    NewLevelData.minSliceTimes = _SliceTimes;
                }
                else
                {
                    NewLevelData.minSliceTimes = OldLevelData.minSliceTimes > _SliceTimes ? _SliceTimes : OldLevelData.minSliceTimes;
                }
                var star = CurrentBattleStar();
                // Keeps the best stars: old 2 and this battle 3 gives 3; old 3 and this battle 1
                // keeps 3.
                NewLevelData.maxStarCount = OldLevelData.maxStarCount < star ? star : OldLevelData.maxStarCount;

                // Set before the record is written and events fire, so the Battle_PreEnd and
                // Battle_End handlers take the win branch.
                isWin = true;

                GameLevel.UpdateLevelData(NewLevelData);


                // Reads _GameController, so LoadBattleScene must have run.
                if (_GameController.isTutorial())
                {
                    TutorialEventArgs tut = new TutorialEventArgs(TutorialOperation.LEVELCOMPLETE, null);
                    GameEntry.Event.Fire(null, tut);
                }

                if (IsShowCompletePhase())
                {
                    // Marks the shared LevelPhase object, which UnLoadBattleScene later stores
                    // through GameLevelPhase.
                    LevelPhase.hasPass = true;

                    _LogLevelPhaseStatistics();
                }

                GameEntry.Event.Fire(null, new BattleStateEvent(BridgeState.UIWinner));
            }

            private static void _InitVar(int levelID)
            {
                GameData.Level oldLevelData = Logic.GameLevel.GetLevelDataByID(levelID);
                // A level never played gets a fresh record with only its id, which becomes
                // playTimes 1 just below.
                if (oldLevelData == null)
                {
                    oldLevelData = new GameData.Level { id = levelID };
                }

                OldLevelData = oldLevelData;
                // The play count on the old record goes up now, at entry. _LevelComplete carries
                // that value over.
                OldLevelData.playTimes++;
                LevelStaticData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelID);

                LevelPhase levelPhase = Logic.GameLevelPhase.GetPhaseDataByID(LevelStaticData.Phase);
                // Likewise, a phase with no record starts as not passed, with all counters at
                // zero.
                if (levelPhase == null)
                {
                    levelPhase = new LevelPhase { hasPass = false, id = LevelStaticData.Phase, repeatTimes = 0, videoADTimes = 0, insetADTimes = 0 };
                }
                LevelPhase = levelPhase;
                _PhaseHasComplete = LevelPhase.hasPass;
                // The repeat count grows only when the phase differs from the previous battle.
                // ExitBattle sets PreBattlePhaseID to -1.
                if (PreBattlePhaseID != LevelPhase.id)
                {
                    LevelPhase.repeatTimes++;
                }
                PreBattlePhaseID = LevelPhase.id;

                // Per-battle reset. Remaining moves start at the table's MaxSliceTimes, and each
                // reactive property notifies its subscribers of the reset value.
                _ReleaseItems.Clear();
                isWin = false;
                _SliceTimes = 0;
                _SlicePercent = 0;
                _RemainSliceTimes = LevelStaticData.MaxSliceTimes;
                _HasLogEvent = false;
                _VideoSkipTimes = 0;
                _VideoADAddTimes = 0;
                _VideoReliveTimes = 0;
                _BattleTotalTime = 0;
            }

            private static void _CheckSliceShowText(float slicePercent)
            {
                // Converts the fraction to a percent and takes the first table row with AreaMin <
                // percent ≤ AreaMax. A row from 10 to 20 matches 15 and 20 but not 10. With no
                // match, no feedback event fires.
                float precent = slicePercent * 100f;
                var table = GameEntry.DataTable.GetDataTable<DRFeedback>();
                DRFeedback feedback = null;
                for (int i = 0; i < table.Count; i++)
                {
                    var row = table[i];
                    if (row.AreaMin < precent && row.AreaMax >= precent)
                    {
                        feedback = row;
                        break;
                    }
                }

                if (feedback == null)
                {
                    return;
                }
                GameEntry.Event.Fire(null, new BattleFeedbackArgs(feedback.Text, feedback.TopColor, feedback.BottomColor, feedback.FontSize));
            }

            public static int CurrentBattleStar()
            {
                // StarPoint must hold at least two thresholds. With {10, 15}: 8 slices give 3
                // stars, 12 give 2, and 20 give 1.
                var hits = LevelStaticData.StarPoint;
                var sliceTimes = _SliceTimes;
                if (sliceTimes <= hits[0])
                {
                    return 3;
                }
                if (sliceTimes > hits[0] && sliceTimes <= hits[1])
                {
                    return 2;
                }
                return 1;
            }

            private static void _SubscribeEvent()
            {
                // The three handlers added here are removed in _UnSubscribeEvent, which runs from
                // UnLoadBattleScene.
                GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventAD);
                GameEntry.Event.Subscribe(BattleSliceEvent.EventId, _EventBattleSlice);
                GameEntry.Event.Subscribe(GameStateToUIEvent.EventId, _EventBattleState);
            }

            private static void _UnSubscribeEvent()
            {
                GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventAD);
                GameEntry.Event.Unsubscribe(BattleSliceEvent.EventId, _EventBattleSlice);
                GameEntry.Event.Unsubscribe(GameStateToUIEvent.EventId, _EventBattleState);
            }

            /// <summary>
            /// -1 matches no phase id, so the first battle after launch or after ExitBattle raises
            /// its phase's repeatTimes.
            /// </summary>
            private static int PreBattlePhaseID = -1;

            private static void _EventAD(object sender, GameEventArgs e)
            {
                var ad = (GameADCompleteEvent)e;
                // Failed or ignored completions change no counters and send no analytics.
                if (!ad.isSuccess || ad.isIgnore)
                {
                    return;
                }

                // Each accepted completion counts on the phase record before the type switch,
                // including the None and StageSelectLevel types.
                if (ad.isVideo)
                {
                    LevelPhase.videoADTimes++;
                }
                else
                {
                    LevelPhase.insetADTimes++;
                }

                switch (ad.Type)
                {
                    case GameAD.ADType.None:
                        break;
                    case GameAD.ADType.ReliveAndAddTimes:
                        // The event name depends on video versus interstitial, and "from" gives
                        // the reason. OpenNewStage and RetryStage report GameCommon.EnterLevelID
                        // instead of the current table id.
                        GameEntry.Sdk.SendEvent(ad.isVideo ? "active_rewardvideo" : "active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "getMoves", "level", LevelStaticData.Id.ToString());
                        // Each add-moves video raises this counter. That makes
                        // GameBattleRealRemainSliceTimes read 0, and the count is reported as
                        // add_moves.
                        _VideoADAddTimes++;
                        break;
                    case GameAD.ADType.Relive:
                        GameEntry.Sdk.SendEvent(ad.isVideo ? "active_rewardvideo" : "active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "relive", "level", LevelStaticData.Id.ToString());
                        _VideoReliveTimes++;
                        break;
                    case GameAD.ADType.ReplayLevel:
                        GameEntry.Sdk.SendEvent(ad.isVideo ? "active_rewardvideo" : "active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "replay", "level", LevelStaticData.Id.ToString());
                        break;
                    case GameAD.ADType.SkipLevel:
                        GameEntry.Sdk.SendEvent(ad.isVideo ? "active_rewardvideo" : "active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "skipLv", "level", LevelStaticData.Id.ToString());
                        break;
                    case GameAD.ADType.StageSelectLevel:
                        break;
                    case GameAD.ADType.OpenNewStage:
                        GameEntry.Sdk.SendEvent(ad.isVideo ? "active_rewardvideo" : "active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "newStage",
                            "level", Logic.GameCommon.EnterLevelID);
                        break;
                    case GameAD.ADType.RetryStage:
                        GameEntry.Sdk.SendEvent(ad.isVideo ? "active_rewardvideo" : "active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "retryStage",
                            "level", Logic.GameCommon.EnterLevelID);
                        break;
                    default:
                        // Any ADType value not listed above throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            private static void _EventBattleState(object sender, GameEventArgs e)
            {
                GameStateToUIEvent stateEvent = (GameStateToUIEvent)e;
                switch (stateEvent.State)
                {
                    case global::BattleState.Battle_None:
                        break;
                    case global::BattleState.Battle_Init:
                        break;
                    case global::BattleState.Battle_Running:
                        break;
                    case global::BattleState.Battle_Pause:
                        break;
                    case global::BattleState.Battle_PreEnd:
                        if (!isWin)
                        {
                            // On a loss, waits 1.2 seconds of unscaled time, then plays the death
                            // sound and a vibration once. Take(1) stops after the first tick, and
                            // TakeUntilDisable drops the timer if the battle object is disabled
                            // first.
                            Observable.Interval(TimeSpan.FromSeconds(1.2), Scheduler.MainThreadIgnoreTimeScale).Take(1).TakeUntilDisable(_BattleGameObject).Subscribe((_) =>
                            {
                                GameSoundManager.Instance.PlayUISound("Effect_Battle_DeathParticle", false);
                                _GameController.TriggerVibrate(Impact.Medium, VibreateTime.MediumVibrateTime);
                            });
                        }
                        else
                        {
                            GameEntry.Event.Fire(null, new BattleWinEvent());
                        }
                        break;
                    case global::BattleState.Battle_Lose:
                        break;
                    case global::BattleState.Battle_WaitRelive:
                        break;
                    case global::BattleState.Battle_MaxSlice:
                        break;
                    case global::BattleState.Battle_End:
                        // At the end of the battle, a loss goes through _LevelFailedSlice and a
                        // win fires BattleCompleteEvent. Out-of-moves losses are handled in
                        // _Slice, not here.
                        if (!isWin)
                        {
                            _LevelFailedSlice();
                        }
                        else
                        {
                            GameEntry.Event.Fire(null, new BattleCompleteEvent());
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            private static void _EventBattleSlice(object sender, GameEventArgs e)
            {
                BattleSliceEvent slice = (BattleSliceEvent)e;
                // Only positive values replace the stored areas, so an event carrying 0 keeps the
                // previous total or remainder.
                if (slice.TotalArea > 0)
                {
                    _TotalPolyArea = slice.TotalArea;
                }

                // Computed with the old remainder, before it is replaced. With a total of 100, a
                // stored 80 and an event remainder of 60, it gives 0.2, the share this one slice
                // removed.
                float remainPercent = (_RemainPolyArea - slice.RemainArea) / _TotalPolyArea;

                if (slice.RemainArea > 0)
                {
                    _RemainPolyArea = slice.RemainArea;
                }

                // An event whose total equals its remainder removed nothing, so it is not counted
                // as a move and shows no feedback.
                if (slice.TotalArea != slice.RemainArea)
                {
                    _Slice();
                    _CheckSliceShowText(remainPercent);
                }
            }

            public static bool HasQuitWarring()
            {
                // Only entries made the convention way can warn, and never on the first level of a
                // phase.
                if (GameCommon.EnterBattleMethod != GameCommon.EnterMethod.convention)
                {
                    return false;
                }

                var phaseLevels = Logic.GameLevelPhase.GetPhaseByID(LevelStaticData.Phase);
                if (phaseLevels[0] == LevelStaticData.Id)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            /// <summary>
            /// Reward queue filled by AddWaitReward, drained by GetWaitReward and cleared by
            /// ExitBattle.
            /// </summary>
            private static readonly List<int> _WatiRewardList = new List<int>(2);

            public static int RandomItemID()
            {
                var dataTable = GameEntry.DataTable.GetDataTable<DRItems>();
                var datas = dataTable.GetAllDataRows();
                // Unlock is checked against CurrBattleLevelID, the first level of the current
                // progress phase, not against the level in play.
                int levelID = Logic.GameLevel.CurrBattleLevelID();

                // An item is eligible when it is droppable, unlocked at that level, and usable on
                // the current board according to _CanUseItem.
                var items = datas.ToList().FindAll((item) => { return item.IsDrop == 1 && item.Unlock <= levelID && _CanUseItem(item.Id); });
                if (items.Count == 0)
                {
                    return -1;
                }
                
                int sum = items.Sum((item) => item.Weight);
                // The shuffle changes which rolls map to which item, but not each item's share of
                // the rolls.
                iSlash.SlashUtils.Shuffle(items);
                // The roll is in [0, sum). With weights 3 and 2, rolls 0 to 2 pick the first and 3
                // to 4 the second.
                int random = UnityEngine.Random.Range(0, sum);
                int runningSum = 0;
                DRItems dropItem = null;
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    runningSum += item.Weight;
                    if (random >= runningSum)
                    {
                        continue;
                    }
                    dropItem = item;
                    break;
                }

                // With all weights 0, Range(0, 0) returns 0, and 0 ≥ 0 skips every item, so the
                // result is -1, the same as an empty list.
                if (dropItem != null)
                {
                    return dropItem.Id;
                }

                return -1;
            }

            private static bool _CanUseItem(int itemID)
            {
                // Asks the controller for board counts, so the scene must be loaded. Item 1 needs
                // darts or obstacle hits, 2 needs darts, 3 needs obstacles, and 4 and 7 need darts
                // that are not all of one kind. Other ids always pass.
                switch (itemID)
                {
                    case 1:
                        return _GameController.GetGameInfo(GameInfoType.DartCount) != 0 || _GameController.GetGameInfo(GameInfoType.HitObstacleCount) != 0;
                    case 2:
                        return _GameController.GetGameInfo(GameInfoType.DartCount) != 0;
                    case 3:
                        return _GameController.GetGameInfo(GameInfoType.ObstacleCount) != 0;
                    case 4:
                        int dartCount = _GameController.GetGameInfo(GameInfoType.DartCount);
                        int bambooDartCount = _GameController.GetGameInfo(GameInfoType.BambooDartCount);
                        return dartCount != 0 && dartCount != bambooDartCount;
                    case 7:
                        int dartCount2 = _GameController.GetGameInfo(GameInfoType.DartCount);
                        int frozenDartCount = _GameController.GetGameInfo(GameInfoType.FrozenDartCount);
                        return dartCount2 != 0 && dartCount2 != frozenDartCount;
                    default:
                        return true;
                }
            }
        }
    }
}
