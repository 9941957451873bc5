/*
 * Stays for a single update: the first OnUpdate sets loading progress to 0.1 and switches straight
 * to ProcedurePreload, which continues the bar from 0.2.
 */
using GameFramework.Procedure;
using GameFramework.Fsm;

namespace GameSlash
{
    public class ProcedureSplash : ProcedureBase
    {

        protected override void OnInit(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnInit(procedureOwner);
            
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            GameEntry.SetLoadingPercent(0.1f);
            ChangeState(procedureOwner, typeof(ProcedurePreload));
        }
    }
}
