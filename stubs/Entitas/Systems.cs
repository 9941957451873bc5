// Stand-in for Entitas' systems: system interfaces, reactive systems over collectors, and ordered system lists (Systems, Feature).
using System.Collections.Generic;

namespace Entitas
{
    public interface ISystem
    {
    }

    public interface IInitializeSystem : ISystem
    {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem
    {
        void Execute();
    }

    public interface ICleanupSystem : ISystem
    {
        void Cleanup();
    }

    public interface ITearDownSystem : ISystem
    {
        void TearDown();
    }

    public interface IReactiveSystem : IExecuteSystem
    {
        void Activate();
        void Deactivate();
        void Clear();
    }

    // Each Execute hands the collected entities that pass Filter to Execute(List), retained meanwhile.
    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity
    {
        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context)
        {
            _collector = GetTrigger(context);
        }

        protected ReactiveSystem(ICollector<TEntity> collector)
        {
            _collector = collector;
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        public void Activate() => _collector.Activate();
        public void Deactivate() => _collector.Deactivate();
        public void Clear() => _collector.ClearCollectedEntities();

        public void Execute()
        {
            if (_collector.count == 0)
                return;
            foreach (var entity in _collector.collectedEntities)
            {
                if (Filter(entity))
                {
                    entity.Retain(this);
                    _buffer.Add(entity);
                }
            }
            _collector.ClearCollectedEntities();
            Run(this, _buffer, Execute);
        }

        internal static void Run(object owner, List<TEntity> buffer, System.Action<List<TEntity>> execute)
        {
            if (buffer.Count == 0)
                return;
            execute(buffer);
            foreach (var entity in buffer)
                entity.Release(owner);
            buffer.Clear();
        }
    }

    // A reactive system fed by collectors of several contexts; entities are seen as TEntity.
    public abstract class MultiReactiveSystem<TEntity, TContexts> : IReactiveSystem where TEntity : class, IEntity where TContexts : class, IContexts
    {
        readonly ICollector[] _collectors;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected MultiReactiveSystem(TContexts contexts)
        {
            _collectors = GetTrigger(contexts);
        }

        protected abstract ICollector[] GetTrigger(TContexts contexts);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        public void Activate()
        {
            foreach (var collector in _collectors)
                collector.Activate();
        }

        public void Deactivate()
        {
            foreach (var collector in _collectors)
                collector.Deactivate();
        }

        public void Clear()
        {
            foreach (var collector in _collectors)
                collector.ClearCollectedEntities();
        }

        public void Execute()
        {
            foreach (var collector in _collectors)
            {
                if (collector.count == 0)
                    continue;
                foreach (var entity in collector.GetCollectedEntities<TEntity>())
                {
                    if (!_buffer.Contains(entity) && Filter(entity))
                    {
                        entity.Retain(this);
                        _buffer.Add(entity);
                    }
                }
                collector.ClearCollectedEntities();
            }
            ReactiveSystem<TEntity>.Run(this, _buffer, Execute);
        }
    }

    // Runs its systems in the order they were added; nested Systems run their own in turn.
    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem
    {
        readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();
        readonly List<ICleanupSystem> _cleanupSystems = new List<ICleanupSystem>();
        readonly List<ITearDownSystem> _tearDownSystems = new List<ITearDownSystem>();

        public virtual Systems Add(ISystem system)
        {
            if (system is IInitializeSystem initializeSystem)
                _initializeSystems.Add(initializeSystem);
            if (system is IExecuteSystem executeSystem)
                _executeSystems.Add(executeSystem);
            if (system is ICleanupSystem cleanupSystem)
                _cleanupSystems.Add(cleanupSystem);
            if (system is ITearDownSystem tearDownSystem)
                _tearDownSystems.Add(tearDownSystem);
            return this;
        }

        public virtual void Initialize()
        {
            foreach (var system in _initializeSystems)
                system.Initialize();
        }

        public virtual void Execute()
        {
            foreach (var system in _executeSystems)
                system.Execute();
        }

        public virtual void Cleanup()
        {
            foreach (var system in _cleanupSystems)
                system.Cleanup();
        }

        public virtual void TearDown()
        {
            foreach (var system in _tearDownSystems)
                system.TearDown();
        }

        public void ActivateReactiveSystems()
        {
            foreach (var system in _executeSystems)
            {
                if (system is IReactiveSystem reactiveSystem)
                    reactiveSystem.Activate();
                if (system is Systems nested)
                    nested.ActivateReactiveSystems();
            }
        }

        public void DeactivateReactiveSystems()
        {
            foreach (var system in _executeSystems)
            {
                if (system is IReactiveSystem reactiveSystem)
                    reactiveSystem.Deactivate();
                if (system is Systems nested)
                    nested.DeactivateReactiveSystems();
            }
        }

        public void ClearReactiveSystems()
        {
            foreach (var system in _executeSystems)
            {
                if (system is IReactiveSystem reactiveSystem)
                    reactiveSystem.Clear();
                if (system is Systems nested)
                    nested.ClearReactiveSystems();
            }
        }
    }
}

// A named group of systems (global namespace, as the game's features expect).
public class Feature : Entitas.Systems
{
    public Feature()
    {
    }

    /// <summary>
    /// The name is ignored, as in Entitas' Feature for builds without visual debugging; in the
    /// Unity editor Entitas makes Feature a DebugSystems that keeps the name for its inspector.
    /// </summary>
    public Feature(string name)
    {
    }
}
