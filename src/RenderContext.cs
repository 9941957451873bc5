/*
 * Defines the Render context for Entitas: its entity type with typed accessors over fourteen
 * component slots, cached matchers, the index table that ties each slot to a name and a type, and
 * event plumbing for five components. Game code writes components through the Add and Replace
 * methods. Each event system collects the entities whose watched component was added or replaced,
 * then calls every listener stored in that entity's matching listener component. Views register by
 * being added to those listener lists, and RenderEventSystems runs the five event systems in a
 * fixed order. The index constants, componentNames and componentTypes must stay in the same order,
 * because every lookup goes through the constants.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public sealed class RenderAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public RenderAttribute() : base("Render") {
    }
}

public sealed partial class RenderContext : Context<RenderEntity> {

    /// <summary>
    /// Fourteen slots come from the lookup table and creation indices start at 0. Names and types
    /// are passed for debugging, and each entity gets a SafeAERC that checks each owner retains and
    /// releases it only once.
    /// </summary>
    public RenderContext() : base(RenderComponentsLookup.TotalComponents, 0, new ContextInfo("Render", RenderComponentsLookup.componentNames, RenderComponentsLookup.componentTypes), (entity) => new SafeAERC(entity)) {
    }
}

/// <summary>
/// Entity type of the Render context (effects and the trail, which have no game logic).
/// </summary>
public sealed partial class RenderEntity : Entity, IAssetEntity, ITeardownEntity, IViewEntity {

    /// <summary>
    /// These two members and isTeardown make RenderEntity satisfy IAssetEntity and ITeardownEntity,
    /// so shared systems can handle Render entities through those interfaces.
    /// </summary>
    public AssetComponent asset { get { return (AssetComponent)GetComponent(RenderComponentsLookup.Asset); } }
    public bool hasAsset { get { return HasComponent(RenderComponentsLookup.Asset); } }

    /// <summary>
    /// Add throws if the slot is already filled. CreateComponent takes a pooled instance when one
    /// is free, so the field is written every time.
    /// </summary>
    public void AddAsset(string newAssetName) {
        var index = RenderComponentsLookup.Asset;
        var component = CreateComponent<AssetComponent>(index);
        component.AssetName = newAssetName;
        AddComponent(index, component);
    }

    public ColorComponent color { get { return (ColorComponent)GetComponent(RenderComponentsLookup.Color); } }
    public bool hasColor { get { return HasComponent(RenderComponentsLookup.Color); } }

    public DestroyedComponent destroyed { get { return (DestroyedComponent)GetComponent(RenderComponentsLookup.Destroyed); } }
    public bool hasDestroyed { get { return HasComponent(RenderComponentsLookup.Destroyed); } }

    /// <summary>
    /// Adding Destroyed is what RenderDestroyedEventSystem reacts to; the type is handed to each
    /// destroyed listener.
    /// </summary>
    public void AddDestroyed(DestroyType newType) {
        var index = RenderComponentsLookup.Destroyed;
        var component = CreateComponent<DestroyedComponent>(index);
        component.Type = newType;
        AddComponent(index, component);
    }

    public DestroyFrameComponent destroyFrame { get { return (DestroyFrameComponent)GetComponent(RenderComponentsLookup.DestroyFrame); } }

    public void AddDestroyFrame(int newFrame) {
        var index = RenderComponentsLookup.DestroyFrame;
        var component = CreateComponent<DestroyFrameComponent>(index);
        component.Frame = newFrame;
        AddComponent(index, component);
    }

    public EffectStatusComponent effectStatus { get { return (EffectStatusComponent)GetComponent(RenderComponentsLookup.EffectStatus); } }
    public bool hasEffectStatus { get { return HasComponent(RenderComponentsLookup.EffectStatus); } }

    public HeadingComponent heading { get { return (HeadingComponent)GetComponent(RenderComponentsLookup.Heading); } }
    public bool hasHeading { get { return HasComponent(RenderComponentsLookup.Heading); } }

    public ItemCoinComponent itemCoin { get { return (ItemCoinComponent)GetComponent(RenderComponentsLookup.ItemCoin); } }

    public void AddItemCoin(int newNumber) {
        var index = RenderComponentsLookup.ItemCoin;
        var component = CreateComponent<ItemCoinComponent>(index);
        component.number = newNumber;
        AddComponent(index, component);
    }

    public PositionComponent position { get { return (PositionComponent)GetComponent(RenderComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(RenderComponentsLookup.Position); } }

    /// <summary>
    /// Use Add only for the first position; later moves go through ReplacePosition, since adding to
    /// a filled slot throws.
    /// </summary>
    public void AddPosition(Vector2 newPosition) {
        var index = RenderComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace swaps in a fresh component, which the Position collector counts as an addition.
    /// Every call therefore reaches the position listeners, even when the value is unchanged.
    /// </summary>
    public void ReplacePosition(Vector2 newPosition) {
        var index = RenderComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    public RenderColorListenerComponent renderColorListener { get { return (RenderColorListenerComponent)GetComponent(RenderComponentsLookup.RenderColorListener); } }
    public bool hasRenderColorListener { get { return HasComponent(RenderComponentsLookup.RenderColorListener); } }

    public RenderDestroyedListenerComponent renderDestroyedListener { get { return (RenderDestroyedListenerComponent)GetComponent(RenderComponentsLookup.RenderDestroyedListener); } }
    public bool hasRenderDestroyedListener { get { return HasComponent(RenderComponentsLookup.RenderDestroyedListener); } }

    /// <summary>
    /// Replacing the listener component with the same list still fires the context's replace
    /// events, though no event system in this file watches listener components.
    /// </summary>
    public void ReplaceRenderDestroyedListener(List<IRenderDestroyedListener> newValue) {
        var index = RenderComponentsLookup.RenderDestroyedListener;
        var component = CreateComponent<RenderDestroyedListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveRenderDestroyedListener() {
        RemoveComponent(RenderComponentsLookup.RenderDestroyedListener);
    }

    /// <summary>
    /// Appends to the existing list in place, then replaces the component. A listener added twice
    /// sits in the list twice and is called twice per event.
    /// </summary>
    public void AddRenderDestroyedListener(IRenderDestroyedListener value) {
        var listeners = hasRenderDestroyedListener
            ? renderDestroyedListener.value
            : new List<IRenderDestroyedListener>();
        listeners.Add(value);
        ReplaceRenderDestroyedListener(listeners);
    }

    /// <summary>
    /// Requires the listener component to exist, since renderDestroyedListener is read without a
    /// check. With removeComponentWhenEmpty, the component is removed once its last listener goes;
    /// otherwise an empty list stays.
    /// </summary>
    public void RemoveRenderDestroyedListener(IRenderDestroyedListener value, bool removeComponentWhenEmpty = true) {
        var listeners = renderDestroyedListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveRenderDestroyedListener();
        } else {
            // When the component is kept, the emptied list stays in place, so
            // hasRenderDestroyedListener keeps returning true.
            ReplaceRenderDestroyedListener(listeners);
        }
    }

    public RenderEffectStatusListenerComponent renderEffectStatusListener { get { return (RenderEffectStatusListenerComponent)GetComponent(RenderComponentsLookup.RenderEffectStatusListener); } }
    public bool hasRenderEffectStatusListener { get { return HasComponent(RenderComponentsLookup.RenderEffectStatusListener); } }

    public RenderPositionListenerComponent renderPositionListener { get { return (RenderPositionListenerComponent)GetComponent(RenderComponentsLookup.RenderPositionListener); } }
    public bool hasRenderPositionListener { get { return HasComponent(RenderComponentsLookup.RenderPositionListener); } }

    public void ReplaceRenderPositionListener(List<IRenderPositionListener> newValue) {
        var index = RenderComponentsLookup.RenderPositionListener;
        var component = CreateComponent<RenderPositionListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveRenderPositionListener() {
        RemoveComponent(RenderComponentsLookup.RenderPositionListener);
    }

    /// <summary>
    /// Works the same way as AddRenderDestroyedListener. The list is shared by reference, so the
    /// next RenderPositionEventSystem run already sees the new listener.
    /// </summary>
    public void AddRenderPositionListener(IRenderPositionListener value) {
        var listeners = hasRenderPositionListener
            ? renderPositionListener.value
            : new List<IRenderPositionListener>();
        listeners.Add(value);
        ReplaceRenderPositionListener(listeners);
    }

    /// <summary>
    /// List.Remove drops only the first match, so a listener added twice needs two removals.
    /// </summary>
    public void RemoveRenderPositionListener(IRenderPositionListener value, bool removeComponentWhenEmpty = true) {
        var listeners = renderPositionListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveRenderPositionListener();
        } else {
            ReplaceRenderPositionListener(listeners);
        }
    }

    public RenderTeardownListenerComponent renderTeardownListener { get { return (RenderTeardownListenerComponent)GetComponent(RenderComponentsLookup.RenderTeardownListener); } }
    public bool hasRenderTeardownListener { get { return HasComponent(RenderComponentsLookup.RenderTeardownListener); } }

    public void ReplaceRenderTeardownListener(List<IRenderTeardownListener> newValue) {
        var index = RenderComponentsLookup.RenderTeardownListener;
        var component = CreateComponent<RenderTeardownListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveRenderTeardownListener() {
        RemoveComponent(RenderComponentsLookup.RenderTeardownListener);
    }

    /// <summary>
    /// A teardown listener is called once the Teardown flag is set on the entity, with no value
    /// passed.
    /// </summary>
    public void AddRenderTeardownListener(IRenderTeardownListener value) {
        var listeners = hasRenderTeardownListener
            ? renderTeardownListener.value
            : new List<IRenderTeardownListener>();
        listeners.Add(value);
        ReplaceRenderTeardownListener(listeners);
    }

    /// <summary>
    /// Expects the teardown listener component to be present, since renderTeardownListener is read
    /// unchecked.
    /// </summary>
    public void RemoveRenderTeardownListener(IRenderTeardownListener value, bool removeComponentWhenEmpty = true) {
        var listeners = renderTeardownListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveRenderTeardownListener();
        } else {
            ReplaceRenderTeardownListener(listeners);
        }
    }

    /// <summary>
    /// Teardown holds no data, so this one shared instance is used whenever the slot's pool is
    /// empty; instances popped from the pool are used first.
    /// </summary>
    static readonly TeardownComponent teardownComponent = new TeardownComponent();

    public bool isTeardown {
        get { return HasComponent(RenderComponentsLookup.Teardown); }
        set {
            // Setting the value the flag already has does nothing. This avoids adding to a filled
            // slot, which would throw, or removing from an empty one.
            if (value != isTeardown) {
                var index = RenderComponentsLookup.Teardown;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : teardownComponent;
                    AddComponent(index, component);
                } else {
                    // Removing returns the component to the slot's pool, where a later set of the
                    // flag can pop it from.
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class RenderMatcher {

    /// <summary>
    /// Each matcher is created on first use and kept in its static field, so repeated lookups
    /// return the same instance.
    /// </summary>
    static IMatcher<RenderEntity> _matcherAsset;
    public static IMatcher<RenderEntity> Asset { get { return Get(ref _matcherAsset, RenderComponentsLookup.Asset); } }
    static IMatcher<RenderEntity> _matcherColor;
    public static IMatcher<RenderEntity> Color { get { return Get(ref _matcherColor, RenderComponentsLookup.Color); } }
    static IMatcher<RenderEntity> _matcherDestroyed;
    public static IMatcher<RenderEntity> Destroyed { get { return Get(ref _matcherDestroyed, RenderComponentsLookup.Destroyed); } }
    static IMatcher<RenderEntity> _matcherDestroyFrame;
    public static IMatcher<RenderEntity> DestroyFrame { get { return Get(ref _matcherDestroyFrame, RenderComponentsLookup.DestroyFrame); } }
    static IMatcher<RenderEntity> _matcherEffectStatus;
    public static IMatcher<RenderEntity> EffectStatus { get { return Get(ref _matcherEffectStatus, RenderComponentsLookup.EffectStatus); } }
    static IMatcher<RenderEntity> _matcherPosition;
    public static IMatcher<RenderEntity> Position { get { return Get(ref _matcherPosition, RenderComponentsLookup.Position); } }
    static IMatcher<RenderEntity> _matcherTeardown;
    public static IMatcher<RenderEntity> Teardown { get { return Get(ref _matcherTeardown, RenderComponentsLookup.Teardown); } }

    /// <summary>
    /// Combines several matchers into one that requires all of them, for groups and collectors that
    /// span slots.
    /// </summary>
    public static IAllOfMatcher<RenderEntity> AllOf(params IMatcher<RenderEntity>[] matchers) {
        return Matcher<RenderEntity>.AllOf(matchers);
    }

    /// <summary>
    /// componentNames lets a matcher print slot names instead of indices in its description.
    /// </summary>
    static IMatcher<RenderEntity> Get(ref IMatcher<RenderEntity> cache, int index) {
        if (cache == null) {
            var matcher = (Matcher<RenderEntity>)Matcher<RenderEntity>.AllOf(index);
            matcher.componentNames = RenderComponentsLookup.componentNames;
            cache = matcher;
        }
        return cache;
    }
}

/// <summary>
/// Component indices for the Render context, in the order of componentNames and componentTypes.
/// </summary>
public static class RenderComponentsLookup {

    /// <summary>
    /// Slot indices used by every accessor above; each must equal its type's position in
    /// componentTypes and componentNames.
    /// </summary>
    public const int Asset = 0;
    public const int Color = 1;
    public const int Destroyed = 2;
    public const int DestroyFrame = 3;
    public const int EffectStatus = 4;
    public const int Heading = 5;
    public const int ItemCoin = 6;
    public const int Position = 7;
    public const int RenderColorListener = 8;
    public const int RenderDestroyedListener = 9;
    public const int RenderEffectStatusListener = 10;
    public const int RenderPositionListener = 11;
    public const int RenderTeardownListener = 12;
    public const int Teardown = 13;

    /// <summary>
    /// Must equal the number of slots, because the context sizes each entity's component array from
    /// it; a fifteenth component would need 15 here.
    /// </summary>
    public const int TotalComponents = 14;

    public static readonly string[] componentNames = {
        "Asset",
        "Color",
        "Destroyed",
        "DestroyFrame",
        "EffectStatus",
        "Heading",
        "ItemCoin",
        "Position",
        "RenderColorListener",
        "RenderDestroyedListener",
        "RenderEffectStatusListener",
        "RenderPositionListener",
        "RenderTeardownListener",
        "Teardown"
    };

    /// <summary>
    /// Listed in slot order, so componentTypes[i] is the type stored at index i.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(AssetComponent),
        typeof(ColorComponent),
        typeof(DestroyedComponent),
        typeof(DestroyFrameComponent),
        typeof(EffectStatusComponent),
        typeof(HeadingComponent),
        typeof(ItemCoinComponent),
        typeof(PositionComponent),
        typeof(RenderColorListenerComponent),
        typeof(RenderDestroyedListenerComponent),
        typeof(RenderEffectStatusListenerComponent),
        typeof(RenderPositionListenerComponent),
        typeof(RenderTeardownListenerComponent),
        typeof(TeardownComponent)
    };
}

/// <summary>
/// Implemented by views that follow the entity's color; called with the entity and its Color value.
/// </summary>
public interface IRenderColorListener {
    void OnColor(RenderEntity entity, Color color);
}

public sealed class RenderColorListenerComponent : IComponent {
    public List<IRenderColorListener> value;
}

/// <summary>
/// Reacts to Color being added or replaced on Render entities. Each entity is handled once per
/// collection, even if Color changed several times, and only the latest value is passed.
/// </summary>
public sealed class RenderColorEventSystem : ReactiveSystem<RenderEntity> {

    /// <summary>
    /// Reused across runs so that no list is allocated per entity.
    /// </summary>
    readonly List<IRenderColorListener> _listenerBuffer = new List<IRenderColorListener>();

    public RenderColorEventSystem(Contexts contexts) : base(contexts.render) {
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Color.Added());
    }

    /// <summary>
    /// An entity can lose Color or its listeners between being collected and Execute, so both are
    /// checked again here.
    /// </summary>
    protected override bool Filter(RenderEntity entity) {
        return entity.hasColor && entity.hasRenderColorListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            // The component is read once before the loop, so if a listener replaces Color, the
            // remaining listeners still get the value read here.
            var component = e.color;
            _listenerBuffer.Clear();
            // Listeners are copied first, so one that removes itself or adds another during its
            // callback does not change the list being walked.
            _listenerBuffer.AddRange(e.renderColorListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnColor(e, component.Color);
            }
        }
    }
}

/// <summary>
/// Listeners receive the DestroyType stored in the entity's Destroyed component.
/// </summary>
public interface IRenderDestroyedListener {
    void OnDestroyed(RenderEntity entity, DestroyType type);
}

public sealed class RenderDestroyedListenerComponent : IComponent {
    public List<IRenderDestroyedListener> value;
}

/// <summary>
/// Fires when Destroyed is added or replaced, handing each listener the DestroyType.
/// </summary>
public sealed class RenderDestroyedEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderDestroyedListener> _listenerBuffer = new List<IRenderDestroyedListener>();

    public RenderDestroyedEventSystem(Contexts contexts) : base(contexts.render) {
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Destroyed.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        return entity.hasDestroyed && entity.hasRenderDestroyedListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.destroyed;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderDestroyedListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDestroyed(e, component.Type);
            }
        }
    }
}

public interface IRenderEffectStatusListener {
    void OnEffectStatus(RenderEntity entity, bool status);
}

public sealed class RenderEffectStatusListenerComponent : IComponent {
    public List<IRenderEffectStatusListener> value;
}

/// <summary>
/// Works like RenderColorEventSystem, but passes the EffectStatus bool.
/// </summary>
public sealed class RenderEffectStatusEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderEffectStatusListener> _listenerBuffer = new List<IRenderEffectStatusListener>();

    public RenderEffectStatusEventSystem(Contexts contexts) : base(contexts.render) {
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.EffectStatus.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        return entity.hasEffectStatus && entity.hasRenderEffectStatusListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.effectStatus;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderEffectStatusListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnEffectStatus(e, component.Status);
            }
        }
    }
}

public interface IRenderPositionListener {
    void OnPosition(RenderEntity entity, Vector2 position);
}

public sealed class RenderPositionListenerComponent : IComponent {
    public List<IRenderPositionListener> value;
}

/// <summary>
/// Runs for each entity whose position was set. A view gets one call per collection with the latest
/// position, even after several moves.
/// </summary>
public sealed class RenderPositionEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderPositionListener> _listenerBuffer = new List<IRenderPositionListener>();

    public RenderPositionEventSystem(Contexts contexts) : base(contexts.render) {
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Position.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        return entity.hasPosition && entity.hasRenderPositionListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.position;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderPositionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnPosition(e, component.Position);
            }
        }
    }
}

public interface IRenderTeardownListener {
    void OnTeardown(RenderEntity entity);
}

public sealed class RenderTeardownListenerComponent : IComponent {
    public List<IRenderTeardownListener> value;
}

/// <summary>
/// Teardown is a flag, so this system reacts only when it is set; clearing the flag calls no
/// listener.
/// </summary>
public sealed class RenderTeardownEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderTeardownListener> _listenerBuffer = new List<IRenderTeardownListener>();

    public RenderTeardownEventSystem(Contexts contexts) : base(contexts.render) {
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Teardown.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        // isTeardown is tested instead of a has-member, because Teardown carries no data.
        return entity.isTeardown && entity.hasRenderTeardownListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                // Listeners get only the entity, since there is no value to pass.
                listener.OnTeardown(e);
            }
        }
    }
}

/// <summary>
/// Runs the five event systems in this order, so within one execution color listeners are called
/// before destroyed, effect-status, position and teardown listeners.
/// </summary>
public sealed class RenderEventSystems : Feature {

    public RenderEventSystems(Contexts contexts) {
        Add(new RenderColorEventSystem(contexts));
        Add(new RenderDestroyedEventSystem(contexts));
        Add(new RenderEffectStatusEventSystem(contexts));
        Add(new RenderPositionEventSystem(contexts));
        Add(new RenderTeardownEventSystem(contexts));
    }
}
