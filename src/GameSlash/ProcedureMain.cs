/*
 * Main-menu procedure: on entry it resets the slice effect, clears the base windows, pushes the
 * main UI and starts the level-select music. While active, it listens for two events that switch
 * the procedure FSM to loading or to the stage screen.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using GameSlash;
using SlashUIFramework;

namespace GameSlash {
    public class ProcedureMain : ProcedureBase {
        /// <summary>
        /// Kept from OnEnter because the event handlers receive no FSM argument but still need one
        /// to change state.
        /// </summary>
        IFsm<IProcedureManager> owner;
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner) {
            base.OnEnter(procedureOwner);
            owner = procedureOwner;
            GameEntry.Event.Subscribe(LoadingToStageEvent.EventId, ChangeToStage);
            GameEntry.Event.Subscribe(GameToLoadingEvent.EventId, ChangeToLoad);

            //切换回菜单时重置碎片效果
            Logic.GameSliceEffect.Init();

            BaseWindowMananger.Instance.Clear();
            LoginWindowManager.Instance.Push(new MainUIContext());
            GameSoundManager.Instance.PlayMusic("Music_ChooseLevel");
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown) {
            base.OnLeave(procedureOwner,isShutdown);
            GameEntry.Event.Unsubscribe(LoadingToStageEvent.EventId, ChangeToStage);
            // Removing the same handlers undoes OnEnter, so entering the procedure again does not
            // register them twice.
            GameEntry.Event.Unsubscribe(GameToLoadingEvent.EventId, ChangeToLoad);
        }

        private void ChangeToLoad(object sender, GameEventArgs e) {
            GameToLoadingEvent evt = (GameToLoadingEvent)e;
            // The event's level ID becomes a battle LoadingParam, stored under the FSM key "param"
            // before the switch to ProcedureLoad.
            LoadingParam param = new LoadingParam(LoadingType.Battle, evt.LevelID);
            owner.SetData("param", new VarObject(param));
            ChangeState<ProcedureLoad>(owner);
        }

        private void ChangeToStage(object sender, GameEventArgs e) {
            ChangeState<ProcedureStage>(owner);
        }
    }
}
