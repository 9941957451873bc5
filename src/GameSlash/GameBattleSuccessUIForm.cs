/*
 * Runs the level-clear window. On open it fills in the level icon, earned stars and remaining
 * slice count, releases the input mask one frame later, plays the success sound and listens for ad
 * completion until close. It may also record and announce a newly unlocked slice effect. The
 * continue button does one of three things: it returns to stage loading when the battle was
 * entered by selection, opens the stage-complete box when phase completion should be shown, or
 * moves into the next level after one frame.
 */
using System;
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using static GameSlash.Logic;
using I2.Loc;
using SlashUIFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

// ReSharper disable once CheckNamespace
namespace GameSlash
{
    public class GameBattleSuccessUIForm : UGuiFormLogic
    {
        public Image ImageBackground;
        public Image ImageIcon;
        public Image[] ImageStars;
        public TextMeshProUGUI TMPRemainSliceTimes;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            _InitUI();

            Observable.IntervalFrame(1)
                .Take(1)
                .TakeUntilDisable(this)
                .Subscribe(_ => { QuitMaskHandler(); });

            GameSoundManager.Instance.PlayUISound("Effect_UI_Success");
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventADComplete);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);

            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventADComplete);
        }

        private void _InitUI()
        {
            ImageBackground.color = Battle.CurrBattlePhaseBKColor();
            var staticData = Battle.LevelStaticData;
            var texture = GameBattleResource.BattleResource.GetAsset(staticData.icon) as Texture2D;
            // The icon texture is wrapped in a full-size sprite with a centered pivot, then the
            // image is resized to the texture's native size.
            ImageIcon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            ImageIcon.SetNativeSize();

            var colorFull = new Color(1.0f, 0.73f, 0.1f);
            var colorSpace = new Color(0.66f, 0.66f, 0.66f);

            for (var i = 0; i < ImageStars.Length; i++)
            {
                // A star is lit when its index is below the current star count. For example, with
                // 2 stars earned on a 3-star row, indices 0 and 1 get the gold color and index 2
                // stays grey.
                ImageStars[i].color = ((staticData != null && i <= Battle.CurrentBattleStar() - 1) ? colorFull : colorSpace);
            }

            TMPRemainSliceTimes.text = Battle.GameBattleSliceTimes.Value.ToString();

            var unlockID = GameSliceEffect.CheckUnlockSlice();
            // The unlock is saved and announced only when an ID above zero comes back and the
            // level's phase has been passed; otherwise setup ends here.
            if (unlockID <= 0 || !GameLevelPhase.HasPassPhase(Battle.LevelStaticData.Phase)) return;
            GameSliceEffect.SaveNewUnlock(unlockID);

            var staticDataSlice = GameEntry.DataTable.GetDataTable<DRSliceEffect>().GetDataRow(unlockID);
            var name = LocalizationManager.GetTranslation(staticDataSlice.Name);
            TipWindowManager.Instance.ShowTip(new TipUIContext(), new TipParam("XDG_TS", "Slice", name));
        }

        private void _NextLevel()
        {
            var nextLevelID = Battle.NextLevelID();

            // Closing and entering the next level wait one frame, and the subscription is dropped
            // if the form is disabled before then.
            Observable.IntervalFrame(1)
                .Take(1)
                .TakeUntilDisable(this)
                .Subscribe(_ =>
                {
                    _Close();

                    // Listeners get the reload event with the next level ID before EnterLevel is
                    // called.
                    GameEntry.Event.Fire(this, new BattleReloadEvent(nextLevelID));
                    GameCommon.EnterLevel(nextLevelID, GameCommon.EnterMethod.convention);
                });
        }

        public void OnButtonContinueClick()
        {
            // UIQuit is signaled first in every branch, before the window closes or the level
            // changes.
            GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIQuit));

            if (GameCommon.EnterBattleMethod == GameCommon.EnterMethod.select)
            {
                _Close();
                GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Stage));
            }
            else
            {
                if (Battle.IsShowCompletePhase())
                {
                    _Close();
                    BattleWindowManager.Instance.ShowMessageBox(new GameStageCompleteUIContext(), null);
                }
                else
                {
                    _NextLevel();
                }
            }
        }

        private void _Close()
        {
            BattleWindowManager.Instance.CloseMessageBox(this);
        }

        private void _EventADComplete(object sender, GameEventArgs e)
        {
            // ReSharper disable once UnusedVariable
            var de = (GameADCompleteEvent) e;
        }
    }
}
