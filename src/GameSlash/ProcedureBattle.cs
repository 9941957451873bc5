/*
 * Runs the battle state of the procedure state machine. On entry it opens the battle UI for the
 * level id stored under "level" and listens for two events that both lead to ProcedureLoad. Before
 * switching, each handler stores a LoadingParam under "param", which ProcedureLoad reads on entry.
 */
using GameFramework.Event;
using GameFramework;
using GameFramework.Resource;
using GameFramework.Procedure;
using GameFramework.DataTable;
using GameFramework.Fsm;
using SlashUIFramework;
using static GameSlash.Logic;
using UnityGameFramework.Runtime;

namespace GameSlash
{
    public class ProcedureBattle : ProcedureBase
    {
        /// <summary>
        /// Kept from OnEnter because the event handlers receive no FSM but must set data and change
        /// state.
        /// </summary>
        IFsm<IProcedureManager> owner;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            owner = procedureOwner;

            // Reads the level id left under "level" by ProcedureLoad; the entry is not removed
            // here.
            Variable levelID = procedureOwner.GetData("level");
            
            BattleWindowManager.Instance.Push(new GameBattleUIContext(), levelID.GetValue());

            GameEntry.Event.Subscribe(BattleReloadEvent.EventId, OnRefreshBattleState);
            GameEntry.Event.Subscribe(BattleToLoadingEvent.EventId, OnChangeToLoadState);

            GameSoundManager.Instance.PlayMusic("Music_GamePlay");
        }

        private void OnRefreshBattleState(object sender, GameEventArgs e)
        {
            BattleReloadEvent evt = (BattleReloadEvent)e;

            LoadingParam param = new LoadingParam(LoadingType.Battle, evt.LevelID);
            Variable value = new VarObject(param);
            owner.SetData("param",value);

            // EnterLevel runs before the state change, with Retry when the event is a restart and
            // Next otherwise.
            GameCommon.EnterLevel(evt.LevelID,evt.IsRestart?GameCommon.EnterMethod.Retry:GameCommon.EnterMethod.Next);

            ChangeState<ProcedureLoad>(owner);
        }

        // 切换到加载界面
        private void OnChangeToLoadState(object sender, GameEventArgs e)
        {
            BattleToLoadingEvent evt = (BattleToLoadingEvent)e;

            // The loading target comes from the event, and no level id is passed on.
            LoadingParam loadParam = new LoadingParam(evt.Type, null);

            Variable value = new VarObject(loadParam);

            owner.SetData("param", value);

            ChangeState<ProcedureLoad>(owner);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);

            // Unsubscribing keeps these handlers from changing state while another procedure is
            // active.
            GameEntry.Event.Unsubscribe(BattleReloadEvent.EventId, OnRefreshBattleState);
            GameEntry.Event.Unsubscribe(BattleToLoadingEvent.EventId, OnChangeToLoadState);
        }

    }
}
