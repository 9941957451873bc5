/*
 * Runs the loading state that sits between the main, stage and battle states. On entry it shows
 * the loading UI with the LoadingParam stored under "param" by the procedure before it. It then
 * waits for the loading UI's events to choose the next procedure. The stage and battle handlers
 * store the event's level id under "level" before switching, where ProcedureStage and
 * ProcedureBattle read it.
 */
using GameFramework.Event;
using GameFramework;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using GameFramework.Fsm;
using static GameSlash.Logic;
using SlashUIFramework;

namespace GameSlash
{
    public class ProcedureLoad : ProcedureBase
    {
        protected override void OnInit(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnInit(procedureOwner);
        }


        IFsm<IProcedureManager> owner;
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            owner = procedureOwner;

            // All three subscriptions are made before the loading UI is shown, so an event raised
            // while it is being shown is already handled.
            GameEntry.Event.Subscribe(LoadingToGameEvent.EventId, OnChangeToMainState);
            GameEntry.Event.Subscribe(LoadingToStageEvent.EventId, OnChangeToStageState);
            GameEntry.Event.Subscribe(LoadingToBattleEvent.EventId, OnChangeToBattleState);

            Variable value = procedureOwner.GetData("param");

            LoadWindowManager.Instance.ShowLoading(new LoadingUIContext(), value.GetValue());
        }

        // 切换到关卡界面
        private void OnChangeToStageState(object sender, GameEventArgs e)
        {
            LoadingToStageEvent evt = (LoadingToStageEvent)e;

            VarObject value = new VarObject(evt.LevelID);

            // ProcedureStage reads this entry, casts it to int and then removes it.
            owner.SetData<VarObject>("level", value);

            ChangeState<ProcedureStage>(owner);
        }

        private void OnChangeToMainState(object sender, GameEventArgs e)
        {           
            // No data is set here; ProcedureMain starts with whatever the FSM already holds.
            ChangeState<ProcedureMain>(owner);
        }

        private void OnChangeToBattleState(object sender, GameEventArgs e)
        {
            LoadingToBattleEvent evt = (LoadingToBattleEvent)e;

            Variable value = new VarObject(evt.LevelID);

            owner.SetData("level", value);

            ChangeState<ProcedureBattle>(owner);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);

            GameEntry.Event.Unsubscribe(LoadingToGameEvent.EventId, OnChangeToMainState);
            GameEntry.Event.Unsubscribe(LoadingToStageEvent.EventId, OnChangeToStageState);
            GameEntry.Event.Unsubscribe(LoadingToBattleEvent.EventId, OnChangeToBattleState);
        }
    }
}
