// Stand-in for Entitas' groups and collectors: the live set of entities a matcher accepts, and the entities that entered or left it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public enum GroupEvent
    {
        Added,
        Removed,
        AddedOrRemoved
    }

    public interface IGroup<TEntity> : IEnumerable<TEntity> where TEntity : class, IEntity
    {
        event Action<IGroup<TEntity>, TEntity, int, IComponent> OnEntityAdded;
        event Action<IGroup<TEntity>, TEntity, int, IComponent> OnEntityRemoved;
        event Action<IGroup<TEntity>, TEntity, int, IComponent, IComponent> OnEntityUpdated;

        int count { get; }
        IMatcher<TEntity> matcher { get; }
        bool ContainsEntity(TEntity entity);
        TEntity[] GetEntities();
        List<TEntity> GetEntities(List<TEntity> buffer);
        TEntity GetSingleEntity();
    }

    // Holds (retains) each entity while it matches; the owning context feeds it component changes.
    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity
    {
        public event Action<IGroup<TEntity>, TEntity, int, IComponent> OnEntityAdded;
        public event Action<IGroup<TEntity>, TEntity, int, IComponent> OnEntityRemoved;
        public event Action<IGroup<TEntity>, TEntity, int, IComponent, IComponent> OnEntityUpdated;

        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        public Group(IMatcher<TEntity> matcher)
        {
            this.matcher = matcher;
        }

        public int count => _entities.Count;
        public IMatcher<TEntity> matcher { get; }

        public void HandleEntitySilently(TEntity entity)
        {
            if (matcher.Matches(entity))
                Add(entity);
            else
                Remove(entity);
        }

        public void HandleEntity(TEntity entity, int index, IComponent component)
        {
            if (matcher.Matches(entity))
            {
                if (Add(entity))
                    OnEntityAdded?.Invoke(this, entity, index, component);
            }
            else if (_entities.Contains(entity))
            {
                _entities.Remove(entity);
                _entitiesCache = null;
                OnEntityRemoved?.Invoke(this, entity, index, component);
                entity.Release(this);
            }
        }

        // A replaced component counts as removed (old value) and added (new value).
        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            if (!_entities.Contains(entity))
                return;
            OnEntityRemoved?.Invoke(this, entity, index, previousComponent);
            OnEntityAdded?.Invoke(this, entity, index, newComponent);
            OnEntityUpdated?.Invoke(this, entity, index, previousComponent, newComponent);
        }

        bool Add(TEntity entity)
        {
            if (!_entities.Add(entity))
                return false;
            _entitiesCache = null;
            entity.Retain(this);
            return true;
        }

        void Remove(TEntity entity)
        {
            if (_entities.Remove(entity))
            {
                _entitiesCache = null;
                entity.Release(this);
            }
        }

        public bool ContainsEntity(TEntity entity) => _entities.Contains(entity);

        public TEntity[] GetEntities() => _entitiesCache ??= _entities.ToArray();

        public List<TEntity> GetEntities(List<TEntity> buffer)
        {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        public TEntity GetSingleEntity()
        {
            if (_entities.Count > 1)
                throw new EntitasException("Cannot get the single entity from " + this + "!", "The group contains " + _entities.Count + " entities.");
            return _entities.FirstOrDefault();
        }

        public IEnumerator<TEntity> GetEnumerator() => _entities.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "Group(" + string.Join(",", matcher.indices) + ")";
    }

    public struct TriggerOnEvent<TEntity> where TEntity : class, IEntity
    {
        public readonly IMatcher<TEntity> matcher;
        public readonly GroupEvent groupEvent;

        public TriggerOnEvent(IMatcher<TEntity> matcher, GroupEvent groupEvent)
        {
            this.matcher = matcher;
            this.groupEvent = groupEvent;
        }
    }

    public static class TriggerOnEventMatcherExtension
    {
        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity
            => new TriggerOnEvent<TEntity>(matcher, GroupEvent.Added);

        public static TriggerOnEvent<TEntity> Removed<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity
            => new TriggerOnEvent<TEntity>(matcher, GroupEvent.Removed);

        public static TriggerOnEvent<TEntity> AddedOrRemoved<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity
            => new TriggerOnEvent<TEntity>(matcher, GroupEvent.AddedOrRemoved);
    }

    public interface ICollector
    {
        int count { get; }
        void Activate();
        void Deactivate();
        void ClearCollectedEntities();
        IEnumerable<TCast> GetCollectedEntities<TCast>() where TCast : class;
    }

    public interface ICollector<TEntity> : ICollector where TEntity : class, IEntity
    {
        HashSet<TEntity> collectedEntities { get; }
    }

    // Collects (and retains) the entities that enter or leave its groups until cleared; starts active.
    public class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity
    {
        readonly IGroup<TEntity>[] _groups;
        readonly GroupEvent[] _groupEvents;
        readonly Action<IGroup<TEntity>, TEntity, int, IComponent> _addEntity;

        /// <summary>
        /// Entitas throws when groups and groupEvents differ in length; this stub does no check, so
        /// a shorter groupEvents fails with IndexOutOfRangeException in Activate, and any extra
        /// events are ignored.
        /// </summary>
        public Collector(IGroup<TEntity>[] groups, GroupEvent[] groupEvents)
        {
            _groups = groups;
            _groupEvents = groupEvents;
            _addEntity = (group, entity, index, component) =>
            {
                if (collectedEntities.Add(entity))
                    entity.Retain(this);
            };
            Activate();
        }

        public HashSet<TEntity> collectedEntities { get; } = new HashSet<TEntity>();
        public int count => collectedEntities.Count;

        public void Activate()
        {
            for (int i = 0; i < _groups.Length; i++)
            {
                Unsubscribe(_groups[i]);
                if (_groupEvents[i] != GroupEvent.Removed)
                    _groups[i].OnEntityAdded += _addEntity;
                if (_groupEvents[i] != GroupEvent.Added)
                    _groups[i].OnEntityRemoved += _addEntity;
            }
        }

        public void Deactivate()
        {
            foreach (var group in _groups)
                Unsubscribe(group);
            ClearCollectedEntities();
        }

        void Unsubscribe(IGroup<TEntity> group)
        {
            group.OnEntityAdded -= _addEntity;
            group.OnEntityRemoved -= _addEntity;
        }

        public void ClearCollectedEntities()
        {
            foreach (var entity in collectedEntities)
                entity.Release(this);
            collectedEntities.Clear();
        }

        public IEnumerable<TCast> GetCollectedEntities<TCast>() where TCast : class => collectedEntities.Cast<TCast>();
    }

    public static class CollectorContextExtension
    {
        // Returns the non-generic ICollector so that collectors of several contexts fit in one ICollector[].
        public static ICollector CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity
            => context.CreateCollector(matcher.Added());

        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, params TriggerOnEvent<TEntity>[] triggers) where TEntity : class, IEntity
        {
            var groups = triggers.Select(t => context.GetGroup(t.matcher)).ToArray();
            return new Collector<TEntity>(groups, triggers.Select(t => t.groupEvent).ToArray());
        }
    }
}
