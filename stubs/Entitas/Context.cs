// Stand-in for Entitas' contexts: entity creation, reuse and destruction, cached groups and entity indices.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public class ContextInfo
    {
        public readonly string name;
        public readonly string[] componentNames;
        public readonly Type[] componentTypes;

        public ContextInfo(string name, string[] componentNames, Type[] componentTypes)
        {
            this.name = name;
            this.componentNames = componentNames;
            this.componentTypes = componentTypes;
        }
    }

    public interface IContext
    {
        int totalComponents { get; }
        int count { get; }
        Stack<IComponent>[] componentPools { get; }
        ContextInfo contextInfo { get; }
        void DestroyAllEntities();
        void AddEntityIndex(IEntityIndex entityIndex);
        IEntityIndex GetEntityIndex(string name);
        void Reset();
    }

    public interface IContext<TEntity> : IContext where TEntity : class, IEntity
    {
        TEntity CreateEntity();
        bool HasEntity(TEntity entity);
        TEntity[] GetEntities();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }

    public interface IContexts
    {
        IContext[] allContexts { get; }
    }

    public class Context<TEntity> : IContext<TEntity> where TEntity : class, IEntity, new()
    {
        readonly int _startCreationIndex;
        readonly Func<IEntity, IAERC> _aercFactory;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly Stack<TEntity> _reusableEntities = new Stack<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        readonly List<Group<TEntity>>[] _groupsForIndex;
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();
        int _creationIndex;
        TEntity[] _entitiesCache;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory)
        {
            this.totalComponents = totalComponents;
            _startCreationIndex = _creationIndex = startCreationIndex;
            this.contextInfo = contextInfo;
            _aercFactory = aercFactory;
            componentPools = new Stack<IComponent>[totalComponents];
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
        }

        public int totalComponents { get; }
        public Stack<IComponent>[] componentPools { get; }
        public ContextInfo contextInfo { get; }
        public int count => _entities.Count;

        public TEntity CreateEntity()
        {
            TEntity entity;
            if (_reusableEntities.Count > 0)
            {
                entity = _reusableEntities.Pop();
                entity.Reactivate(_creationIndex++);
            }
            else
            {
                entity = new TEntity();
                entity.Initialize(_creationIndex++, totalComponents, componentPools, contextInfo, _aercFactory(entity));
            }
            _entities.Add(entity);
            entity.Retain(this);
            _entitiesCache = null;
            entity.OnComponentAdded += OnComponentChanged;
            entity.OnComponentRemoved += OnComponentChanged;
            entity.OnComponentReplaced += OnComponentReplaced;
            entity.OnEntityReleased += OnEntityReleased;
            entity.OnDestroyEntity += OnDestroyEntity;
            return entity;
        }

        public void DestroyAllEntities()
        {
            // Entitas throws after this loop if any destroyed entity is still retained by some
            // owner; this stub reports nothing, and such entities only return to reuse once their
            // last owner releases them.
            foreach (var entity in GetEntities())
                entity.Destroy();
        }

        public bool HasEntity(TEntity entity) => _entities.Contains(entity);

        public TEntity[] GetEntities()
        {
            if (_entitiesCache == null)
            {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            if (_groups.TryGetValue(matcher, out var group))
                return group;
            group = new Group<TEntity>(matcher);
            foreach (var entity in GetEntities())
                group.HandleEntitySilently(entity);
            _groups.Add(matcher, group);
            foreach (var index in matcher.indices)
                (_groupsForIndex[index] ??= new List<Group<TEntity>>()).Add(group);
            return group;
        }

        /// <summary>
        /// Here a duplicate name throws the dictionary's ArgumentException, and a missing name in
        /// GetEntityIndex throws KeyNotFoundException, where Entitas throws its own
        /// EntitasException subtypes that name the index.
        /// </summary>
        public void AddEntityIndex(IEntityIndex entityIndex) => _entityIndices.Add(entityIndex.name, entityIndex);

        public IEntityIndex GetEntityIndex(string name) => _entityIndices[name];

        public void Reset()
        {
            DestroyAllEntities();
            _creationIndex = _startCreationIndex;
        }

        public override string ToString() => contextInfo.name;

        void OnComponentChanged(IEntity entity, int index, IComponent component)
        {
            var groups = _groupsForIndex[index];
            if (groups == null)
                return;
            foreach (var group in groups.ToArray())
                group.HandleEntity((TEntity)entity, index, component);
        }

        void OnComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            var groups = _groupsForIndex[index];
            if (groups == null)
                return;
            foreach (var group in groups.ToArray())
                group.UpdateEntity((TEntity)entity, index, previousComponent, newComponent);
        }

        void OnDestroyEntity(IEntity entity)
        {
            var tEntity = (TEntity)entity;
            _entities.Remove(tEntity);
            _entitiesCache = null;
            entity.InternalDestroy();
            entity.Release(this);
        }

        // Called once nobody retains a destroyed entity any more: it can be handed out again.
        void OnEntityReleased(IEntity entity)
        {
            entity.RemoveAllOnEntityReleasedHandlers();
            _reusableEntities.Push((TEntity)entity);
        }
    }

    public static class ContextExtension
    {
        public static TEntity[] GetEntities<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity
        {
            return context.GetGroup(matcher).GetEntities();
        }
    }

    public interface IEntityIndex
    {
        string name { get; }
    }

    // Keeps its map in step with a group: entities are filed under the key of their component.
    public abstract class AbstractEntityIndex<TEntity, TKey> : IEntityIndex where TEntity : class, IEntity
    {
        readonly Func<TEntity, IComponent, TKey> _getKey;

        protected AbstractEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
        {
            this.name = name;
            _getKey = getKey;
            var index = group.matcher.indices[0];
            foreach (var entity in group)
                Add(getKey(entity, entity.GetComponent(index)), entity);
            group.OnEntityAdded += (g, entity, i, component) => Add(_getKey(entity, component), entity);
            group.OnEntityRemoved += (g, entity, i, component) => Remove(_getKey(entity, component), entity);
        }

        public string name { get; }

        /// <summary>
        /// Unlike Entitas, whose entity indices retain each entity they file and release it on
        /// removal, these indices keep entities without retaining them.
        /// </summary>
        protected abstract void Add(TKey key, TEntity entity);
        protected abstract void Remove(TKey key, TEntity entity);
    }

    public class PrimaryEntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity
    {
        // Field initializers run before the base constructor, which already files the group's entities.
        readonly Dictionary<TKey, TEntity> _index = new Dictionary<TKey, TEntity>();

        public PrimaryEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey) : base(name, group, getKey)
        {
        }

        public TEntity GetEntity(TKey key) => _index.TryGetValue(key, out var entity) ? entity : null;

        protected override void Add(TKey key, TEntity entity)
        {
            if (_index.ContainsKey(key))
                throw new EntitasException("Entity for key '" + key + "' already exists in index '" + name + "'!", "Only one entity may have a primary entity index key.");
            _index.Add(key, entity);
        }

        protected override void Remove(TKey key, TEntity entity) => _index.Remove(key);
    }

    public class EntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity
    {
        readonly Dictionary<TKey, HashSet<TEntity>> _index = new Dictionary<TKey, HashSet<TEntity>>();

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey) : base(name, group, getKey)
        {
        }

        public HashSet<TEntity> GetEntities(TKey key)
        {
            if (!_index.TryGetValue(key, out var entities))
                _index.Add(key, entities = new HashSet<TEntity>());
            return entities;
        }

        protected override void Add(TKey key, TEntity entity) => GetEntities(key).Add(entity);

        protected override void Remove(TKey key, TEntity entity) => GetEntities(key).Remove(entity);
    }
}
