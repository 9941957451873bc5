// Stand-in for Entitas' entities: components by index, component pools, change events and reference counting.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public interface IComponent
    {
    }

    public class EntitasException : Exception
    {
        public EntitasException(string message, string hint) : base(hint != null ? message + "\n" + hint : message)
        {
        }
    }

    public interface IAERC
    {
        int retainCount { get; }
        void Retain(object owner);
        void Release(object owner);
    }

    // Keeps the set of owners, so a wrong or double retain/release is reported.
    public sealed class SafeAERC : IAERC
    {
        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity)
        {
            _entity = entity;
        }

        public int retainCount => _owners.Count;
        public HashSet<object> owners => _owners;

        public void Retain(object owner)
        {
            if (!_owners.Add(owner))
                throw new EntitasException("Entity " + _entity + " is already retained by " + owner + "!", "An owner may retain an entity only once.");
        }

        public void Release(object owner)
        {
            if (!_owners.Remove(owner))
                throw new EntitasException("Entity " + _entity + " is not retained by " + owner + "!", "An owner may only release an entity it retains.");
        }
    }

    public interface IEntity : IAERC
    {
        event Action<IEntity, int, IComponent> OnComponentAdded;
        event Action<IEntity, int, IComponent> OnComponentRemoved;
        event Action<IEntity, int, IComponent, IComponent> OnComponentReplaced;
        event Action<IEntity> OnEntityReleased;
        event Action<IEntity> OnDestroyEntity;

        int totalComponents { get; }
        int creationIndex { get; }
        bool isEnabled { get; }
        ContextInfo contextInfo { get; }
        IAERC aerc { get; }

        void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc);
        void Reactivate(int creationIndex);
        void AddComponent(int index, IComponent component);
        void RemoveComponent(int index);
        void ReplaceComponent(int index, IComponent component);
        IComponent GetComponent(int index);
        IComponent[] GetComponents();
        int[] GetComponentIndices();
        bool HasComponent(int index);
        bool HasComponents(int[] indices);
        bool HasAnyComponent(int[] indices);
        void RemoveAllComponents();
        Stack<IComponent> GetComponentPool(int index);
        T CreateComponent<T>(int index) where T : new();
        void Destroy();
        void InternalDestroy();
        void RemoveAllOnEntityReleasedHandlers();
    }

    public class Entity : IEntity
    {
        public event Action<IEntity, int, IComponent> OnComponentAdded;
        public event Action<IEntity, int, IComponent> OnComponentRemoved;
        public event Action<IEntity, int, IComponent, IComponent> OnComponentReplaced;
        public event Action<IEntity> OnEntityReleased;
        public event Action<IEntity> OnDestroyEntity;

        IComponent[] _components;
        Stack<IComponent>[] _componentPools;

        public int totalComponents { get; private set; }
        public int creationIndex { get; private set; }
        public bool isEnabled { get; private set; }
        public ContextInfo contextInfo { get; private set; }
        public IAERC aerc { get; private set; }
        public int retainCount => aerc.retainCount;

        public void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc)
        {
            this.totalComponents = totalComponents;
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            this.contextInfo = contextInfo;
            // Entitas falls back to a new SafeAERC when aerc is null; this stub stores null as
            // given, so a later Retain, Release or retainCount would fail.
            this.aerc = aerc;
            Reactivate(creationIndex);
        }

        public void Reactivate(int creationIndex)
        {
            this.creationIndex = creationIndex;
            isEnabled = true;
        }

        public void AddComponent(int index, IComponent component)
        {
            if (!isEnabled)
                throw NotEnabled("add component " + Name(index));
            if (HasComponent(index))
                throw new EntitasException("Cannot add component " + Name(index) + " to " + this + "!", "The entity already has it; use ReplaceComponent.");
            _components[index] = component;
            OnComponentAdded?.Invoke(this, index, component);
        }

        public void RemoveComponent(int index)
        {
            if (!isEnabled)
                throw NotEnabled("remove component " + Name(index));
            if (!HasComponent(index))
                throw new EntitasException("Cannot remove component " + Name(index) + " from " + this + "!", "The entity does not have it.");
            Replace(index, null);
        }

        public void ReplaceComponent(int index, IComponent component)
        {
            if (!isEnabled)
                throw NotEnabled("replace component " + Name(index));
            if (HasComponent(index))
                Replace(index, component);
            else if (component != null)
                AddComponent(index, component);
        }

        void Replace(int index, IComponent replacement)
        {
            var previous = _components[index];
            if (replacement == previous)
            {
                OnComponentReplaced?.Invoke(this, index, previous, replacement);
                return;
            }
            _components[index] = replacement;
            if (replacement != null)
                OnComponentReplaced?.Invoke(this, index, previous, replacement);
            else
                OnComponentRemoved?.Invoke(this, index, previous);
            GetComponentPool(index).Push(previous);
        }

        public IComponent GetComponent(int index)
        {
            if (!HasComponent(index))
                throw new EntitasException("Cannot get component " + Name(index) + " from " + this + "!", "The entity does not have it.");
            return _components[index];
        }

        public IComponent[] GetComponents()
        {
            var list = new List<IComponent>();
            foreach (var component in _components)
                if (component != null)
                    list.Add(component);
            return list.ToArray();
        }

        public int[] GetComponentIndices()
        {
            var list = new List<int>();
            for (int i = 0; i < _components.Length; i++)
                if (_components[i] != null)
                    list.Add(i);
            return list.ToArray();
        }

        public bool HasComponent(int index) => _components[index] != null;

        public bool HasComponents(int[] indices)
        {
            foreach (var index in indices)
                if (_components[index] == null)
                    return false;
            return true;
        }

        public bool HasAnyComponent(int[] indices)
        {
            foreach (var index in indices)
                if (_components[index] != null)
                    return true;
            return false;
        }

        public void RemoveAllComponents()
        {
            for (int i = 0; i < _components.Length; i++)
                if (_components[i] != null)
                    Replace(i, null);
        }

        public Stack<IComponent> GetComponentPool(int index) => _componentPools[index] ??= new Stack<IComponent>();

        public T CreateComponent<T>(int index) where T : new()
        {
            var pool = GetComponentPool(index);
            return pool.Count > 0 ? (T)pool.Pop() : new T();
        }

        public void Retain(object owner) => aerc.Retain(owner);

        public void Release(object owner)
        {
            aerc.Release(owner);
            if (aerc.retainCount == 0)
                OnEntityReleased?.Invoke(this);
        }

        // Asks the owning context to destroy this entity.
        public void Destroy()
        {
            if (!isEnabled)
                throw NotEnabled("destroy it");
            OnDestroyEntity?.Invoke(this);
        }

        public void InternalDestroy()
        {
            isEnabled = false;
            RemoveAllComponents();
            OnComponentAdded = null;
            OnComponentRemoved = null;
            OnComponentReplaced = null;
            OnDestroyEntity = null;
        }

        public void RemoveAllOnEntityReleasedHandlers() => OnEntityReleased = null;

        /// <summary>
        /// Entitas also lists the entity's components in this text; the stub gives only the
        /// creation index, as in Entity_3.
        /// </summary>
        public override string ToString() => "Entity_" + creationIndex;

        string Name(int index) => contextInfo != null && index < contextInfo.componentNames.Length ? contextInfo.componentNames[index] : index.ToString();

        /// <summary>
        /// Every failure in this stub is a plain EntitasException, where Entitas throws specific
        /// subtypes of it, so code that catches one of those subtypes will not catch these.
        /// </summary>
        EntitasException NotEnabled(string action) => new EntitasException("Cannot " + action + " on " + this + "!", "The entity is already destroyed.");
    }
}
