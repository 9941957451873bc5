/*
 * Shows the pre-battle ready prompt with stage and level progress text and a start sound. On
 * start, it either begins the battle or forwards a relive state, depending on the bridge state.
 * The context pairs the form's name with the battle message format, and the opener passes the
 * bridge state and level number through the window data.
 */
using Game.GameFramework.Extensions.UI;
using static GameSlash.Logic;
using I2.Loc;
using System.Linq;
using SlashUIFramework;
using TMPro;
using UnityEngine;

namespace GameSlash
{
    public class ReadyUIContext : UIContext
    {
        public ReadyUIContext() : base(UINameConst.ReadyUI, UIFormat.Battle_Message)
        {
      
        }
    }

    public class ReadyUIForm : UGuiFormLogic
    {
        [SerializeField]
        private TextMeshProUGUI mSliceText;

        private int currentLevel;
        private BridgeState stage;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            BoxWindowData data = userData as BoxWindowData;
            // userData must be a BoxWindowData whose UserData is an object array: element 0 is a
            // BridgeState and element 1 is any value whose text parses as an int. Other shapes
            // throw here.
            object[] args = (object[])data.UserData;
            this.stage = (BridgeState)args[0];
            this.currentLevel = int.Parse(args[1].ToString());
            this.ShowSliceText();
            DoPlay("guid");
            GameSoundManager.Instance.PlayUISound("Effect_UI_GameStart", false);
        }


        void ShowSliceText()
        {
            // phaseID serves as the phase number and fetches that phase's level list; last is the
            // final level in that list.
            int phaseID = GameLevel.GetLevelInPhase(currentLevel);
            int last = GameLevelPhase.GetPhaseByID(phaseID).Last();
            string state = LocalizationManager.GetTermTranslation("Title_Stage").Replace("{[STAGE]}", phaseID.ToString());
            if (GameLevelPhase.HasPassPhase(phaseID))
            {
                string level = LocalizationManager.GetTermTranslation("Title_Level");
                // For a passed phase, the number counts back from the last level: with last 10 and
                // currentLevel 8, index is 2 and the text shows level 3.
                int index = last - currentLevel;
                mSliceText.text = string.Format("{0}\n{1} {2}", state, level, 5 - index);
            }
            else
            {
                // Otherwise the position in the phase list is shown: index 2 gives "3/5", and
                // index 4 or higher gives the final label.
                int index = GameLevelPhase.GetPhaseByID(phaseID).FindIndex(p => p == currentLevel);
                if (index < 4)
                    mSliceText.text = string.Format("{0}\n{1}/5", state, index + 1);
                else
                    mSliceText.text = string.Format("{0} \n 5 FINAL", state);
            }
        }

        public void OnStartGame()
        {
            // Any other bridge state starts nothing, but the box is still closed below.
            switch (this.stage)
            {
                case BridgeState.UIStart:
                    Battle.ChangeBattleState(Battle.BattleState.Begin);
                    break;
                case BridgeState.UIRelive:
                    GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIRelive));
                    break;
            }
            BattleWindowManager.Instance.CloseMessageBox(this);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
        }
    }
}
