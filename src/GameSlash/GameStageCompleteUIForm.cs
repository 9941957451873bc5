/*
 * Stage-complete window shown after a phase is finished. On open it tints the background, fills
 * five rows of stars from saved level results, colors each level icon, picks a Complete or Perfect
 * presentation, and announces any newly unlocked slice effect. Continuing to the next phase first
 * plays an ad. The ad-complete subscription made in OnOpen and released in OnClose loads the next
 * level only for a successful ad tagged with this form's serial id. The other buttons close the
 * window and fire a loading event toward the stage or main scene.
 */
using System.Collections.Generic;
using GameFramework.Event;
using Game.GameFramework.Extensions.Resource;
using Game.GameFramework.Extensions.UI;
using static GameSlash.Logic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameSlash
{
    public class GameStageCompleteUIForm : UGuiFormLogic
    {
        enum StageState
        {
            /// <summary>
            /// Comlete is shown when any level in the phase has fewer than three stars; Perfect
            /// needs three on every level.
            /// </summary>
            Comlete,
            Perfect
        }

        public Image ImageBackground;
        public Image[] ImageIcons;
        public Image[] ImageIconBKs;

        public TextMeshProUGUI TMPStageInfo;
        public Image[] Star1;
        public Image[] Star2;
        public Image[] Star3;
        public Image[] Star4;
        public Image[] Star5;

        public Image levelBackGround;
        public TextMeshProUGUI stageStateText;
        public GameObject perfect_title;
        StageState stageState;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            _InitUI();
            DoRestartById("mantan");
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventADComplete);
            // Calls QuitMaskHandler once, one frame after opening; disabling the form before then
            // cancels the call.
            Observable.IntervalFrame(1).Take(1).TakeUntilDisable(this).Subscribe(
               (_) =>
               {
                   QuitMaskHandler();
               }
            );
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventADComplete);
            RewindAnimation();
        }

        private void _InitUI()
        {
            Color orangeColor = new Color(1f, 0.73f, 0.1f, 1f);
            //灰色星星
            Color grayColor = new Color(0.66f,0.66f,0.66f,1f);
            //背景色
            ImageBackground.color = Battle.CurrBattlePhaseBKColor();

            //获得当前阶段：
            int id = Battle.LevelStaticData.Phase;
            //阶段信息：
            GameEntry.LocalizeComponent.SetParam(TMPStageInfo, "Info", id.ToString());

            // The phase's level ids. The star loop indexes the first five, so the list needs at
            // least five entries, while the icon loop walks the whole list and needs as many icon
            // slots.
            List<int> levels = GameLevelPhase.GetPhaseByID(id);
            Image[][] images = {
                Star1,
                Star2,
                Star3,
                Star4,
                Star5
            };

            //根据游戏获得的星星
            for (int j = 0; j < images.Length; j++)
            {
                GameData.Level levelData = GameLevel.GetLevelDataByID(levels[j]);
                for (int i = 0; i < images[j].Length; i++)
                {
                    // Star i is orange when i is below the saved best star count: with
                    // maxStarCount 2, stars 0 and 1 are orange and the rest gray; missing level
                    // data makes the whole row gray.
                    if (levelData != null && i <= levelData.maxStarCount - 1)
                    {
                        images[j][i].color = orangeColor;

                    }
                    else
                    {
                        images[j][i].color = grayColor;
                    }
                }
            }

            //根据得星数量显示状态
            stageState = StageState.Perfect;
            
            // stageState starts as Perfect and drops to Comlete as soon as any level has fewer
            // than three stars.
            for (var i = 0; i < levels.Count; i++)
            {
                
                GameData.Level levelData = GameLevel.GetLevelDataByID(levels[i]);
                
                DRLevels drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levels[i]);

                // Icon backgrounds take the phase color only for three-star levels and are gray
                // otherwise.
                ImageIconBKs[i].color = levelData.maxStarCount == 3 ? GameLevelPhase.GetButtonBKColor(drLevel.Phase) : grayColor;

                if (levelData.maxStarCount < 3)
                {
                    stageState = StageState.Comlete;
                }

                ImageIcons[i].sprite = GameAtalasResource.Instance.GetSprite("Scene001", drLevel.icon);
                ImageIcons[i].SetNativeSize();
            }

            ShowStageState();
            
            // 解锁了新的光效
            int newSliceIndex = GameSliceEffect.CheckUnlockSlice();
            // A positive index means a newly unlocked effect; it is saved before the tip shows its
            // translated name.
            if (newSliceIndex > 0)
            {
                GameSliceEffect.SaveNewUnlock(newSliceIndex);
                DRSliceEffect sliceEffectData = GameEntry.DataTable
                    .GetDataTable<DRSliceEffect>().GetDataRow(newSliceIndex);
                string name = I2.Loc.LocalizationManager.GetTranslation(sliceEffectData.Name);
                
                SlashUIFramework.TipWindowManager.Instance.ShowTip(
                    new TipUIContext(), 
                    new TipParam("XDG_TS","Slice",name));
            }
        }

        private void ShowStageState()
        {
            switch (stageState)
            {
                case StageState.Comlete:
                    ShowCompleteState();
                    break;
                case StageState.Perfect:
                    ShowPerfectState();
                    break;

            }
        }

        void ShowCompleteState()
        {
            perfect_title.SetActive(false);

            Color black = Color.black;
            black.a = 0.6f;
            levelBackGround.color = black;
            GameEntry.LocalizeComponent.SetLocalizeTerm(stageStateText.gameObject, "Stage_Clear");
            stageStateText.color = Color.white;
        }

        void ShowPerfectState()
        {

            perfect_title.SetActive(true);

            levelBackGround.color = Color.white;
            GameEntry.LocalizeComponent.SetLocalizeTerm(stageStateText.gameObject, "WX_WANMEI");
            stageStateText.color = new Color(0.22f,0.22f,0.22f,1);

        }

        //下一个按钮关卡
        public void OnButtonContinueClick()
        {
            // The form's serial id travels with the ad so the completion handler can match it.
            GameAD.PlayAD(GameAD.ADType.OpenNewStage, Battle.LevelPhase.id, UIForm.SerialId);
        }

        public void OnButtonReturnStageClick()
        {
            //关闭自己
            _Close();
            //返回关卡场景
            GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Stage));
        }

        public void OnButtonToHomeClick()
        {
            _Close();
            GameEntry.Event.Fire(this, new BattleToLoadingEvent(LoadingType.Main));
        }

        private void _NextLevel()
        {
            //关闭自己
            _Close();

            // The window closes first, then the reload event fires and the next level id reported
            // by Battle is entered.
            int levelID = Battle.NextLevelID();
            //重新加载关卡
            GameEntry.Event.Fire(this, new BattleReloadEvent(levelID));
            //切换关卡关卡
            GameCommon.EnterLevel(levelID, GameCommon.EnterMethod.convention);
        }

        private void _Close()
        {
            SlashUIFramework.BattleWindowManager.Instance.CloseMessageBox(this);
        }



        private void _EventADComplete(object sender, GameEventArgs e)
        {
            GameADCompleteEvent evt = (GameADCompleteEvent)e;
            // Ignores failed ads and ads started by other forms, so only this window's own
            // continue request advances.
            if (!evt.isSuccess || evt.UIFormID != UIForm.SerialId)
            {
                return;
            }

            GameAD.ADType type = evt.Type;
            switch (type)
            {
                case GameAD.ADType.OpenNewStage:
                    _NextLevel();
                    break;
            }
        }
    }

}
