/*
 * Stage-selection screen: StageUIContext pairs the level UI name with the standard format, and
 * StageUIForm fills a recycled list with one item per DRPhaseUnlock row. The form shows the total
 * stars earned in passed phases and scrolls either to the current battle phase or to the phase of
 * a requested level. While open, it turns successful ad-completion events into analytics events
 * tagged with where the ad was triggered.
 */
using GameFramework.Event;
using Game.GameFramework.Extensions.UI;
using static GameSlash.GameData;
using static GameSlash.Logic;
using System;
using System.Linq;
using SlashUIFramework;
using SuperScrollView;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace GameSlash {
    public class StageUIContext : UIContext {
        public StageUIContext() : base(UINameConst.LevelUI, UIFormat.UI_Form){
        }
    }

    public class StageUIForm : UGuiFormLogic {

        public Image ImageBackground;
        public LoopListView2 ListViewPhase;
        public TextMeshProUGUI TMPTotalStarNumber;
        /// <summary>
        /// -1 means no target level; OnOpen overwrites it from the open data.
        /// </summary>
        int _ScrollToLevelID = -1;

        protected internal override void OnInit(object userData) {
            base.OnInit(userData);

            // 列表Item有 Alpha 渐变，貌似不开启 pixelPerfect 级联下来还是会有问题 
            Canvas canvas = GetComponent<Canvas>();
            canvas.overridePixelPerfect = true;
            canvas.pixelPerfect = false;

            DRPhaseUnlock[] phaseArray = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetAllDataRows();

            ImageBackground.color = Logic.GameLevelPhase.CurrBattleBKColor();

            // The list holds one item per phase row; index i maps straight to phaseArray[i], whose
            // Id is handed to that item's StageItem.
            ListViewPhase.InitListView(phaseArray.Length, (LoopListView2 listView, int i) => {
                LoopListViewItem2 item = listView.NewListViewItem("Item");
                item.GetComponent<StageItem>().SetPhaseID(phaseArray[i].Id);
                return item;
            });
        }

        protected internal override void OnOpen(object userData) {
            base.OnOpen(userData);
            UIWindowData uiData = (UIWindowData)userData;
            // UserData must be a boxed int; -1 scrolls to the current battle phase.
            _ScrollToLevelID = (int)uiData.UserData;

            LoginWindowManager.Instance.Clear();
            LoadWindowManager.Instance.CloseLoading();

            _InitUI();
            //动画不知为何会播一会又终止，故使用延时
            Observable.Interval(TimeSpan.FromSeconds(0.2f)).TakeUntilDisable(this).Take(1).Subscribe(_ => {
                QuitMaskHandler();
            });

            
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, _EventADComplete);
        }

        protected internal override void OnClose(object userData) {
            base.OnClose(userData);
            GameEntry.Event.Unsubscribe(GameADCompleteEvent.EventId, _EventADComplete);
        }

        private void _InitUI() {
            //获取总星数
            var levelStar = (from level in Logic.Data.Levels.Values.ToList() where Logic.GameLevelPhase.HasPassPhase(GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(level.id).Phase) select level.maxStarCount).Sum();
            TMPTotalStarNumber.text = levelStar.ToString();

            ListViewPhase.RefreshAllShownItem();
            int phaseID = Logic.GameLevel.CurrBattlePhaseID();
            if (_ScrollToLevelID == -1) {
                // Phase IDs start at 1 while list indices start at 0, so phase 3 scrolls to index
                // 2.
                ListViewPhase.MovePanelToItemIndex(phaseID - 1, 0);
            }
            else {
                DRLevels row = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(_ScrollToLevelID);

                // Math.Max keeps a phase of 0 or below at index 0.
                ListViewPhase.MovePanelToItemIndex(Math.Max(row.Phase - 1, 0), 0);
            }
        }

        public void OnButtonToMainClick() {
            GameEntry.Event.Fire(this, new LoadingToGameEvent());
        }

        private void _EventADComplete(object sender, GameEventArgs e) {
            GameADCompleteEvent ne = (GameADCompleteEvent)e;
            // Failed or ignored ads send nothing, and AD types not listed below also fall through
            // without an event.
            if (!ne.isSuccess || ne.isIgnore) {
                return;
            }

            switch (ne.Type) {
                case GameAD.ADType.StageSelectLevel:
                    GameEntry.Sdk.SendEvent("active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "listLevel", "level", GameCommon.EnterLevelID);
                    break;
                case GameAD.ADType.OpenNewStage:
                    GameEntry.Sdk.SendEvent("active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "newStage", "level", GameCommon.EnterLevelID);
                    break;
                case GameAD.ADType.RetryStage:
                    GameEntry.Sdk.SendEvent("active_interstitial", "enter_state", GameCommon.EnterLevelState, "from", "retryStage", "level", GameCommon.EnterLevelID);
                    break;
            }
        }
    }
}
