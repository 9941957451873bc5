/*
 * Drives the in-battle HUD: a progress slider with a target marker, the remaining slice count, the
 * stage label, item icons, item effects and slice feedback text. OnOpen reads the level ID from
 * UIWindowData, closes loading and builds the UI. At the end of the frame it releases the mask and
 * opens the ready box. It also subscribes to battle events, which OnClose unsubscribes after
 * unloading the battle scene. The sliders and their tweens are also held in static fields, so
 * static helpers can compute effect positions and animate the effect bar. Battle events lead to
 * result boxes, item sounds and effects, and ad-driven slice-time refills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using static GameSlash.Logic;
using I2.Loc;
using SlashUIFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Animation = UnityEngine.Animation;
using UniRx;

// ReSharper disable once CheckNamespace
namespace GameSlash
{
    public class GameBattleUIForm : UGuiFormLogic
    {
        /// <summary>
        /// Static copies of the instance sliders, set in InitUI. The static helpers read them, so
        /// those helpers need a battle form to have opened first.
        /// </summary>
        public static Slider BattleUISliderPercent;
        public static Slider BattleUISliderPercentEffect;

        public GameObject AddSliceTimesObj;
        public Transform TransformItemEffect;
        public Image UIImageScoreTager;
        public Image[] UIImageStageBackgrounds;
        public Image[] UIImageStages;
        public Slider UISliderPercent;
        public Slider UISliderPercentEffect;
        public TextMeshProUGUI UITMPSliceFeedback;
        public TextMeshProUGUI UITMPSliceTimes;
        public TextMeshProUGUI UITMPStageInfos;
        public GameBattleItemView[] ViewItems;

        /// <summary>
        /// Shared by all instances. Each refresh kills the running tween with completion before
        /// starting a new one, so two tweens never drive the same slider at once.
        /// </summary>
        private static Tweener tweener;
        private static Tweener tweenerEffect;

        private int currLevelID;
        /// <summary>
        /// While false, slice-count updates from the battle are ignored so the ad refill animation
        /// can play. PlayAddSliceTimesComplete sets it back to true and shows the latest count.
        /// </summary>
        private bool isAdComplete = true;

        /// <summary>
        /// Width of the percent slider, measured once in InitUI and used to place the score target
        /// marker.
        /// </summary>
        private float sliderMaxWidth;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            var data = (UIWindowData) userData;
            // UserData must be a boxed int level ID; any other type throws on this cast.
            currLevelID = (int) data.UserData;
            
            LoadWindowManager.Instance.CloseLoading();
            InitUI();
            // The mask release and the ready box are deferred to the end of this frame by the
            // WaitFrameEnd coroutine.
            StartCoroutine(WaitFrameEnd());

            GameEntry.Event.Subscribe(BattleFailedEvent.EventId, _EventBattleFailed);
            GameEntry.Event.Subscribe(BattleReleaseItemEvent.EventId, _EventUseItem);
            GameEntry.Event.Subscribe(BattleFeedbackArgs.EventId, _EventSliceFeedback);
            GameEntry.Event.Subscribe(BattleCompleteEvent.EventId, _EventBattleComplete);
            GameEntry.Event.Subscribe(BattleItemInvalidEvent.EventId, _EventBattleItemInvalid);
            GameEntry.Event.Subscribe(BattleWinEvent.EventId, _EventBattleWin);
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, OnAdMessage);
            GameEntry.Event.Subscribe(BattleStateEvent.EventId, _EventBattleUIEvent);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);

            // The battle scene is unloaded before the handlers are removed and the animation is
            // rewound.
            Battle.UnLoadBattleScene();

            GameEntry.Event.Unsubscribe(BattleFailedEvent.EventId, _EventBattleFailed);
            GameEntry.Event.Unsubscribe(BattleReleaseItemEvent.EventId, _EventUseItem);
            GameEntry.Event.Unsubscribe(BattleFeedbackArgs.EventId, _EventSliceFeedback);
            GameEntry.Event.Unsubscribe(BattleCompleteEvent.EventId, _EventBattleComplete);
            GameEntry.Event.Unsubscribe(BattleItemInvalidEvent.EventId, _EventBattleItemInvalid);
            GameEntry.Event.Unsubscribe(BattleWinEvent.EventId, _EventBattleWin);
            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, OnAdMessage);
            GameEntry.Event.Unsubscribe(BattleStateEvent.EventId, _EventBattleUIEvent);

            RewindAnimation();
        }

        private void InitUI()
        {
            var staticData = Battle.LevelStaticData;
            
            BattleUISliderPercent = UISliderPercent;
            BattleUISliderPercentEffect = UISliderPercentEffect;
            sliderMaxWidth = UISliderPercent.rectTransform().rect.width;
            
            // The marker starts at half the slider width, then tweens to the level's target
            // percent.
            UIImageScoreTager.rectTransform.SetPositionX(sliderMaxWidth / 2.0f);

            // Target x is width times Percent over 100. For example, a 400-wide slider with
            // Percent 75 gives x 300. SetUpdate(true) makes the tween ignore time scale.
            var percentPosition = new Vector3(sliderMaxWidth * (staticData.Percent / 100f), UIImageScoreTager.transform.localPosition.y);
            DOTween.To(() => UIImageScoreTager.rectTransform.anchoredPosition3D, t => { UIImageScoreTager.rectTransform.anchoredPosition3D = t; }, percentPosition, 0.5f).SetUpdate(true);

            // Every change of the battle percent re-tweens the main slider. The subscription ends
            // when the form is disabled.
            Battle.GameBattleSlicePercent
                .TakeUntilDisable(this)
                .Subscribe(percent => { RefreshPercent(); });

            // Both bars start empty for the new level.
            UISliderPercent.value = 0;
            UISliderPercentEffect.value = 0;

            var timesColor = Color.red;
            var timeAnimation = UITMPSliceTimes.GetComponent<Animation>();
            timeAnimation.Stop();

            var sliceTimesShadow = UITMPSliceTimes.transform.parent.GetComponent<TextMeshProUGUI>();
            var tweenAnimation = UITMPSliceTimes.GetComponentInParent<DOTweenAnimation>();

            // Both the text and its shadow show the count. Below 4 the text turns red and the
            // warning animation starts if it is not already playing; otherwise the text turns
            // white. For example, 3 shows red and 4 shows white. The parent tween, if one exists,
            // replays on every shown count.
            Battle.GameBattleRemainSliceTimes
                .TakeUntilDisable(this)
                .Subscribe(times =>
                {
                    if (!isAdComplete)
                        return;

                    UITMPSliceTimes.text = times.ToString();
                    sliceTimesShadow.text = times.ToString();
                    if (times < 4)
                    {
                        UITMPSliceTimes.color = timesColor;
                        if (!timeAnimation.isPlaying)
                            timeAnimation.Play();
                    }
                    else
                    {
                        UITMPSliceTimes.color = Color.white;
                    }

                    if (tweenAnimation != null)
                        tweenAnimation.DORestart();
                });

            var currPhase = staticData.Phase;
            var phaseMember = GameLevelPhase.GetPhaseByID(currPhase);
            var index = phaseMember.IndexOf(currLevelID);

            // The stage label is phase and one-based position. For example, phase 2 with the level
            // at index 0 shows 2-1. The shadow text gets the same parameter.
            GameEntry.LocalizeComponent.SetParam(UITMPStageInfos, "Info", currPhase + "-" + (index + 1));
            var stageInfoShadow = UITMPStageInfos.transform.parent.GetComponent<TextMeshProUGUI>();
            GameEntry.LocalizeComponent.SetParam(stageInfoShadow, "Info", currPhase + "-" + (index + 1));

            // Backgrounds up to and including the current index are shown. For example, index 2
            // shows backgrounds 0, 1 and 2.
            for (var n = 0; n < UIImageStages.Length; n++)
                UIImageStageBackgrounds[n].gameObject.SetActive(n <= index);

            // Item views start hidden; RefreshItemUI fills them as items are released.
            for (var n = 0; n < ViewItems.Length; n++)
                ViewItems[n].gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the world position of the effect bar's fill edge. Local x is width times value
        /// minus half the width, measured from the rect's center. For example, width 400 and value
        /// 0.25 give local x of -100.
        /// </summary>
        public static Vector3 PercentPointEffect()
        {
            var width = BattleUISliderPercentEffect.rectTransform().rect.width;
            var percentPosition = new Vector3(width * BattleUISliderPercentEffect.value - width / 2.0f, 0.0f);
            return BattleUISliderPercentEffect.rectTransform().TransformPoint(percentPosition);
        }

        /// <summary>
        /// Returns the main slider's fill length less a tenth of its range, clamped at zero. For
        /// example, width 400 and value 0.6 give 200, while value 0.05 gives 0.
        /// </summary>
        public static float PercentX()
        {
            var width = BattleUISliderPercent.rectTransform().rect.width;
            return width * Math.Max(0f, BattleUISliderPercent.value - 0.1f);
        }

        public void RefreshPercent()
        {
            // Killing with completion snaps the slider to the old tween's end value. A 0.2 second
            // unscaled tween then runs to the current percent.
            if (tweener != null) tweener.Kill(true);
            tweener = DOVirtual.Float(UISliderPercent.value, Battle.GameBattleSlicePercent.Value, 0.2f, value => { UISliderPercent.value = value; })
                .SetUpdate(true);
        }

        /// <summary>
        /// Animates the effect bar to the current battle percent over 0.5 seconds with OutQuad
        /// easing, ignoring time scale. The optional callback runs when this tween completes. A
        /// newer call kills the running tween with completion, which also completes that older
        /// tween.
        /// </summary>
        public static void RefreshPercentEffect(TweenCallback callback = null)
        {
            if (tweenerEffect != null)
                tweenerEffect.Kill(true);

            tweenerEffect = DOTween.To(x => { BattleUISliderPercentEffect.value = x; }, BattleUISliderPercentEffect.value, Battle.GameBattleSlicePercent.Value, 0.5f)
                .SetUpdate(true)
                .SetAutoKill()
                .SetEase(Ease.OutQuad);

            if (callback != null)
                tweenerEffect.OnComplete(callback);
        }

        /// <summary>
        /// Shows the released items in order in the first views and hides the rest. For example,
        /// with 2 items and 4 views, views 0 and 1 get item info and views 2 and 3 are hidden.
        /// </summary>
        private void RefreshItemUI()
        {
            var items = Battle.ReleaseItemList();
            for (var n = 0; n < ViewItems.Length; n++)
            {
                if (n <= items.Count - 1)
                {
                    ViewItems[n].SetItemInfo(items[n]);
                }
                else
                {
                    ViewItems[n].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Plays a UI sound after a real-time delay, unaffected by time scale.
        /// </summary>
        IEnumerator PlaySound(string soundAsset, float time = 0.0f)
        {
            yield return new WaitForSecondsRealtime(time);
            GameSoundManager.Instance.PlayUISound(soundAsset);
        }
        
        /// <summary>
        /// Spawns the item's break effect under the effect anchor. An EffectAnimation of "0" or a
        /// missing asset means no effect and no sound. Item 1 also plays the shield-break sound
        /// after 0.4 seconds.
        /// </summary>
        private void PlayItemInvalidEffect(int itemID)
        {
            var itemInfo = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(itemID);
            if (itemInfo.EffectAnimation == "0")
                return;

            var effectName = string.Format("Item_{0}", itemInfo.EffectAnimation);
            if (!GameBattleResource.BattleResource.HasAsset(effectName))
                return;
            
            if (itemID == 1) StartCoroutine(PlaySound("Effect_Battle_Item_ShieldBroke", 0.4f));
            
            var effect = Instantiate((GameObject) GameBattleResource.BattleResource.GetAsset(effectName));
            var itemEffect = effect.GetComponent<LevelItemEffect>();
            itemEffect.SetItemInfo(itemInfo.Id, null);

            effect.transform.SetParent(TransformItemEffect);
            effect.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Maps item IDs to their use sounds. The coin constant gets the pickup sound, and any
        /// other ID plays nothing.
        /// </summary>
        private void _PlayItemSound(int itemID)
        {
            switch (itemID)
            {
                case 2:
                    GameSoundManager.Instance.PlayUISound("Effect_Battle_Item_Use_Bomb");
                    break;
                case 5:
                    GameSoundManager.Instance.PlayUISound("Effect_Battle_Item_Use_Slow");
                    break;
                case 1:
                    GameSoundManager.Instance.PlayUISound("Effect_Battle_Item_Use_Guard");
                    break;
                case 4:
                    GameSoundManager.Instance.PlayUISound("Effect_Battle_Item_Use_Transform");
                    break;
                case 3:
                    GameSoundManager.Instance.PlayUISound("Effect_Battle_Item_Use_FireSlade");
                    break;
                case BattleConst.Item_Coin_ID:
                    GameSoundManager.Instance.PlayUISound("Effect_Battle_Item_Get_Coin");
                    break;
            }
        }

        private void _PlayItemEffect(int itemID)
        {
            var item = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(itemID);
            // Items with TimeType 2 are released at once, with no animation.
            if (item.TimeType == 2)
            {
                Battle.ReleaseItem(item.Id);
                return;
            }
            
            if (item.Animation == "0")
                return;

            var effectName = string.Format("Item_{0}", item.Animation);
            if (!GameBattleResource.BattleResource.HasAsset(effectName))
                return;

            // The item's position in the release list picks the target view. This requires the
            // item to be in that list at an index within ViewItems.
            var index = Battle.ReleaseItemList().IndexOf(itemID);

            var effect = Instantiate((GameObject) GameBattleResource.BattleResource.GetAsset(effectName));
            var itemEffect = effect.GetComponentInChildren<LevelItemEffect>();
            
            // When the effect finishes, the item is released and the item views refresh one frame
            // later.
            itemEffect.SetItemInfo(item.Id, () =>
            {
                Battle.ReleaseItem(item.Id);

                Observable.IntervalFrame(1)
                    .Take(1)
                    .TakeUntilDisable(this)
                    .Subscribe(_ => { RefreshItemUI(); });
            });
            
            itemEffect.SetTargetPosition(ViewItems[index].transform.position);

            effect.transform.SetParent(TransformItemEffect);
            effect.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Shows the refill badge and restarts its DOTween animation by ID.
        /// </summary>
        public void PlayAddSliceTimes()
        {
            AddSliceTimesObj.SetActive(true);
            AddSliceTimesObj.GetComponent<DOTweenAnimation>().DORestartById("jiang3dao");
        }

        /// <summary>
        /// Moves the badge to the center of the slice count's parent, expressed in the badge
        /// parent's space, over 0.3 seconds unscaled. On completion it hides the badge and turns
        /// count updates back on. It then writes the current count to the text and shadow, which
        /// catches any change skipped while updates were blocked.
        /// </summary>
        public void PlayAddSliceTimesComplete()
        {
            var addSliceTimesRect = AddSliceTimesObj.GetComponent<RectTransform>();

            var endTrans = UITMPSliceTimes.transform.parent;
            var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(AddSliceTimesObj.transform.parent, endTrans);
            var pos = bounds.center;

            var sliceTimesShadow = UITMPSliceTimes.transform.parent.GetComponent<TextMeshProUGUI>();
            DOTween.To(() => addSliceTimesRect.anchoredPosition3D, v => addSliceTimesRect.anchoredPosition3D = v, pos, 0.3f)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    AddSliceTimesObj.SetActive(false);
                    isAdComplete = true;
                    UITMPSliceTimes.text = Battle.GameBattleRemainSliceTimes.Value.ToString();
                    sliceTimesShadow.text = UITMPSliceTimes.text;
                });
        }

        /// <summary>
        /// Waits 0.7 seconds of real time before running the optional callback.
        /// </summary>
        private IEnumerator WaitAnimationComplete(Action onComplete)
        {
            yield return new WaitForSecondsRealtime(0.7f);
            if (onComplete != null) onComplete();
        }

        private IEnumerator WaitFrameEnd()
        {
            yield return new WaitForEndOfFrame();
            QuitMaskHandler();

            // The ready box opens with UIStart and the level ID only after the mask is released.
            BattleWindowManager.Instance.ShowMessageBox(new ReadyUIContext(), BridgeState.UIStart, currLevelID);
        }

        public void OnButtonPauseClick()
        {
            // The battle is paused before the pause box for this level opens.
            Battle.ChangeBattleState(Battle.BattleState.Pause);
            BattleWindowManager.Instance.ShowMessageBox(new GameBattlePauseUIContext(), currLevelID);
        }

        /// <summary>
        /// After the 0.7 second wait, overtime failures open the slice-fail box and every other
        /// failure type opens the general failed box, each with the failure type.
        /// </summary>
        private void _EventBattleFailed(object sender, GameEventArgs e)
        {
            var args = (BattleFailedEvent) e;
            StartCoroutine(WaitAnimationComplete(() =>
            {
                if (args.Type == BattleFailedType.Overtime)
                {
                    BattleWindowManager.Instance.ShowMessageBox(new SliceFailUIContext(), args.Type);
                }
                else
                {
                    BattleWindowManager.Instance.ShowMessageBox(new GameBattleFailedUIContext(), args.Type);
                }
            }));
        }

        private void _EventBattleWin(object sender, GameEventArgs e)
        {
            BattleWindowManager.Instance.ShowMessageBox(new WinUIContext(), null);
        }

        private void _EventBattleComplete(object sender, GameEventArgs e)
        {
            var args = (BattleCompleteEvent) e;
            // The success box opens only when the effect bar finishes tweening to the final
            // percent, and it receives the completion event args.
            RefreshPercentEffect(() => { BattleWindowManager.Instance.ShowMessageBox(new GameBattleSuccessUIContext(), args); });
        }

        private void _EventUseItem(object sender, GameEventArgs e)
        {
            var args = (BattleReleaseItemEvent) e;
            
            // The item is recorded with the battle before its sound and effect play.
            Battle.AddItem(args.ItemID);
            
            _PlayItemSound(args.ItemID);
            _PlayItemEffect(args.ItemID);
        }

        private void _EventBattleItemInvalid(object sender, GameEventArgs e)
        {
            var args = (BattleItemInvalidEvent) e;
            
            // The break effect plays, then the item views are redrawn.
            PlayItemInvalidEffect(args.ItemID);
            RefreshItemUI();
        }
        
        private void OnAdMessage(object sender, GameEventArgs e)
        {
            var args = (GameADCompleteEvent) e;

            // Only a successful ReliveAndAddTimes ad blocks count updates and starts the refill
            // badge; other ad results are ignored.
            if (!args.isSuccess)
                return;

            if (args.Type == GameAD.ADType.ReliveAndAddTimes)
            {
                isAdComplete = false;
                PlayAddSliceTimes();
            }
        }

        private void _EventSliceFeedback(object sender, GameEventArgs e)
        {
            var msg = (BattleFeedbackArgs) e;
            UITMPSliceFeedback.text = LocalizationManager.GetTranslation(msg.Text, false);
            // font color
            var gradient = UITMPSliceFeedback.colorGradient;
            gradient.topLeft = msg.TopColor;
            gradient.topRight = msg.TopColor;
            gradient.bottomLeft = msg.BottomColor;
            gradient.bottomRight = msg.BottomColor;
            UITMPSliceFeedback.colorGradient = gradient;
            // font big
            UITMPSliceFeedback.fontSize = msg.FontSize;
            // ani
            UITMPSliceFeedback.GetComponent<DOTweenAnimation>().DORestartById("Text_Feedback");
        }
        
        private void _EventBattleUIEvent(object sender, GameEventArgs e)
        {
            var msg = (BattleStateEvent) e;

            // At start or after relive, each pending reward fires a release-item event, spaced 1.5
            // seconds apart in unscaled time. For example, three items fire after 0, 1.5 and 3
            // seconds.
            switch (msg.State)
            {
                case BridgeState.UIStart:
                case BridgeState.UIRelive:
                    // 该关卡内道具效果提示
                    var items = Battle.GetWaitReward();
                    if (items.Length > 0)
                    {
                        float eachTime = 1.5f;
                        for (var i = 0; i < items.Length; i++)
                        {
                            // The index is copied on each iteration because a for-loop variable is
                            // shared, so each delayed callback fires its own item.
                            var itemIndex = i;
                            Observable.Interval(TimeSpan.FromSeconds(eachTime * i), Scheduler.MainThreadIgnoreTimeScale)
                                .Take(1)
                                .TakeUntilDisable(this)
                                .Subscribe(_ => { GameEntry.Event.Fire(this, new BattleReleaseItemEvent(items[itemIndex])); });
                        }
                    }

                    break;
            }
        }
    }
}
