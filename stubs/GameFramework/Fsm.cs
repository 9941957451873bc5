// Stand-in for GameFramework's finite state machine: states, their hooks, state changes and named data.
using System;
using System.Collections.Generic;

namespace GameFramework
{
    public abstract class Variable
    {
        public abstract object GetValue();
    }
}

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class
    {
        bool HasData(string name);
        Variable GetData(string name);
        void SetData(string name, Variable data);
        void SetData<TData>(string name, TData data) where TData : Variable;
        bool RemoveData(string name);
    }

    public abstract class FsmState<T> where T : class
    {
        protected internal virtual void OnInit(IFsm<T> fsm) { }
        protected internal virtual void OnEnter(IFsm<T> fsm) { }
        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) { }
        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown) { }
        protected internal virtual void OnDestroy(IFsm<T> fsm) { }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            ChangeState(fsm, typeof(TState));
        }

        protected void ChangeState(IFsm<T> fsm, Type stateType)
        {
            ((Fsm<T>)fsm).ChangeState(stateType);
        }
    }

    public sealed class Fsm<T> : IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private readonly Dictionary<string, Variable> m_Datas = new Dictionary<string, Variable>();

        /// <summary>Keeps the states and runs OnInit of each, in the given order.</summary>
        public Fsm(params FsmState<T>[] states)
        {
            foreach (FsmState<T> state in states)
            {
                m_States.Add(state.GetType(), state);
            }

            foreach (FsmState<T> state in states)
            {
                state.OnInit(this);
            }
        }

        public FsmState<T> CurrentState { get; private set; }

        /// <summary>
        /// GameFramework throws when the machine is already running; this stub enters the given
        /// state again over the current one, without calling the current state's OnLeave.
        /// </summary>
        public void Start(Type stateType)
        {
            CurrentState = GetState(stateType);
            CurrentState.OnEnter(this);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (CurrentState != null)
            {
                CurrentState.OnUpdate(this, elapseSeconds, realElapseSeconds);
            }
        }

        /// <summary>Leaves the current state (isShutdown true), then destroys every state.</summary>
        public void Shutdown()
        {
            if (CurrentState != null)
            {
                CurrentState.OnLeave(this, true);
                CurrentState = null;
            }

            foreach (FsmState<T> state in m_States.Values)
            {
                state.OnDestroy(this);
            }

            m_Datas.Clear();
        }

        /// <summary>
        /// GameFramework throws its own exception when there is no current state; here a change
        /// before Start fails with a NullReferenceException on CurrentState.
        /// </summary>
        internal void ChangeState(Type stateType)
        {
            FsmState<T> state = GetState(stateType);
            CurrentState.OnLeave(this, false);
            CurrentState = state;
            state.OnEnter(this);
        }

        private FsmState<T> GetState(Type stateType)
        {
            if (!m_States.TryGetValue(stateType, out FsmState<T> state))
            {
                throw new InvalidOperationException("FSM has no state '" + stateType.FullName + "'.");
            }

            return state;
        }

        public bool HasData(string name)
        {
            return m_Datas.ContainsKey(name);
        }

        public Variable GetData(string name)
        {
            return m_Datas.TryGetValue(name, out Variable data) ? data : null;
        }

        public void SetData(string name, Variable data)
        {
            m_Datas[name] = data;
        }

        public void SetData<TData>(string name, TData data) where TData : Variable
        {
            m_Datas[name] = data;
        }

        public bool RemoveData(string name)
        {
            return m_Datas.Remove(name);
        }
    }
}

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
        ProcedureBase CurrentProcedure { get; }
    }

    public abstract class ProcedureBase : GameFramework.Fsm.FsmState<IProcedureManager>
    {
    }
}
