// Stand-in for UnityGameFramework's ProcedureComponent: builds the procedures named by the scene and runs them.
using System;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ProcedureComponent : GameFrameworkComponent, IProcedureManager
    {
        /// <summary>Full type names of the procedures, e.g. "GameSlash.ProcedureSplash".</summary>
        [SerializeField]
        private string[] m_AvailableProcedureTypeNames = null;

        [SerializeField]
        private string m_EntranceProcedureTypeName = null;

        private Fsm<IProcedureManager> m_Fsm;

        public ProcedureBase CurrentProcedure
        {
            get { return m_Fsm == null ? null : (ProcedureBase)m_Fsm.CurrentState; }
        }

        private void Start()
        {
            ProcedureBase[] procedures = new ProcedureBase[m_AvailableProcedureTypeNames.Length];
            for (int i = 0; i < procedures.Length; i++)
            {
                procedures[i] = (ProcedureBase)Activator.CreateInstance(Type.GetType(m_AvailableProcedureTypeNames[i], true));
            }

            m_Fsm = new Fsm<IProcedureManager>(procedures);
            // The entrance procedure starts right away in Start. The framework's component waits
            // for the end of the first frame before starting it.
            m_Fsm.Start(Type.GetType(m_EntranceProcedureTypeName, true));
        }

        private void Update()
        {
            if (m_Fsm != null)
            {
                m_Fsm.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }

        private void OnDestroy()
        {
            if (m_Fsm != null)
            {
                m_Fsm.Shutdown();
            }
        }
    }
}
