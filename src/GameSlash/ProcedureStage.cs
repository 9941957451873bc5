/*
 * Runs the level selection state. On entry it opens the stage UI with the level id left under
 * "level", or -1 when there is none, and plays the selection music. GameToLoadingEvent leads to
 * ProcedureLoad with a battle LoadingParam for the chosen level, and LoadingToGameEvent leads to
 * ProcedureMain.
 */
using GameFramework.Event;
using GameFramework;
using GameFramework.Procedure;
using GameFramework.Fsm;
using static GameSlash.Logic;
using SlashUIFramework;
using UnityGameFramework.Runtime;

namespace GameSlash
{
    public class ProcedureStage : ProcedureBase
    {
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            owner = procedureOwner;

            GameEntry.Event.Subscribe(GameToLoadingEvent.EventId, OnChangeToLoadState);
            GameEntry.Event.Subscribe(LoadingToGameEvent.EventId, ChangeToLoginState);

            int curID = -1;
            if (procedureOwner.HasData("level"))
            {
                curID = (int)procedureOwner.GetData("level").GetValue();
                // Removing the entry means a later entry without a fresh level id falls back to
                // -1.
                procedureOwner.RemoveData("level");
            }

            BaseWindowMananger.Instance.Push(new StageUIContext(), curID);
            GameSoundManager.Instance.PlayMusic("Music_ChooseLevel");
        }

        /// <summary>
        /// Set in OnEnter; the handlers use it because they receive no FSM argument.
        /// </summary>
        IFsm<IProcedureManager> owner;

        private void ChangeToLoginState(object sender, GameEventArgs e)
        {
            ChangeState<ProcedureMain>(owner);
        }

        private void OnChangeToLoadState(object sender, GameEventArgs e)
        {
            GameToLoadingEvent evt = (GameToLoadingEvent)e;

            // The loading type is always Battle here, and ProcedureLoad reads this under "param".
            LoadingParam loadParam = new LoadingParam(LoadingType.Battle, evt.LevelID); 

            Variable value = new VarObject(loadParam);

            owner.SetData("param", value);

            ChangeState<ProcedureLoad>(owner);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);

            GameEntry.Event.Unsubscribe(GameToLoadingEvent.EventId, OnChangeToLoadState);
            GameEntry.Event.Unsubscribe(LoadingToGameEvent.EventId, ChangeToLoginState);
        }
    }
}
