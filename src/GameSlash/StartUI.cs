/*
 * Runs the start screen. Opening it replays the "start" animation, closes the loading screen and
 * hides the resource bar. Initialising it plays the level-choice music. Its buttons either fire
 * events that change game state or open boxes through the window managers.
 */
using DG.Tweening;
using GameFramework;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using SlashUIFramework;
using TMPro;
using UniRx;
using UnityEngine;

namespace GameSlash
{
    public class StartUIContext : UIContext
    {
        public StartUIContext():base(UINameConst.StartUI,UIFormat.UI_Form)
        {
            
        }
    }

    public class StartUIForm : UGuiFormLogic
    {
        [SerializeField] private GameObject giftTipObj;
        protected override internal void OnOpen(object userData)
        {
            base.OnOpen(userData);
            DoRestartById("start");
            LoadWindowManager.Instance.CloseLoading();
            ResourceBarManager.Instance.CloseResourceBar();
        }

        public void OnLevelTextAnimationComplete()
        {
        }

        protected override internal void OnInit(object data)
        {
            base.OnInit(data);
            // This sits in OnInit rather than OnOpen, so the music starts when the form is set up,
            // not on every open.
            GameSoundManager.Instance.PlayMusic("Music_ChooseLevel");
        }

        public void OnChooseButtonClick()
        {
            ChangeToLevelUI();
        }

        public void OnSettingButtonClick()
        {
            LoginWindowManager.Instance.ShowMessageBox(new SettingUIContext(),null);
        }

        public void OnShoppingButtonClick()
        {
            // TipUIForm treats a string payload as a localization term.
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_ShopNotOpen");
        }

        public void OnStarSound()
        {
        }

        public void OnBattleButtonClick()
        {
            int levelId = Logic.GameLevel.CurrBattleLevelID();
            // The current battle level id and false travel in the loading event. Handlers of that
            // event do the actual switch.
            GameEntry.Event.Fire(this,new GameToLoadingEvent(levelId, false));
        }

        /// <summary>
        /// 在开始界面跳至关卡选择页面
        /// </summary>
        private void ChangeToLevelUI()
        {
            GameEntry.Event.Fire(this,new LoadingToStageEvent(-1));
        }

        protected override internal void OnClose(object userData)
        {
            base.OnClose(userData);
            // Rewinding means the next open replays "start" from its beginning.
            RewindAnimation();
        }
    }
}
