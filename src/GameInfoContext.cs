/*
 * Sets up the GameInfo Entitas context and turns component changes on its entities into listener
 * callbacks. The context exposes the ItemShield and StateInfo entities as singletons.
 * GameInfoMatcher builds one cached all-of matcher for each component index, which the groups and
 * collectors use. Each reactive event system collects entities when its component is added, then
 * calls a listener interface. Teardown, tips, slice and state events go only to listeners stored
 * on the same entity, while shield and vibrate events go to the listeners held by every entity in
 * a listener group. GameInfoEventSystems bundles the six systems so they run in one fixed order.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Tags component types for the context called "GameInfo", the same name given to the ContextInfo
/// below.
/// </summary>
public sealed class GameInfoAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public GameInfoAttribute() : base("GameInfo") {
    }
}

public sealed partial class GameInfoContext : Context<GameInfoEntity> {

    /// <summary>
    /// Creation indices start at 0. The component count and names come from
    /// GameInfoComponentsLookup, so indices match the matchers below. The lambda gives each new
    /// entity its own SafeAERC.
    /// </summary>
    public GameInfoContext() : base(GameInfoComponentsLookup.TotalComponents, 0, new ContextInfo("GameInfo", GameInfoComponentsLookup.componentNames, GameInfoComponentsLookup.componentTypes), (entity) => new SafeAERC(entity)) {
    }

    /// <summary>
    /// GetSingleEntity returns null when no entity has ItemShield and throws when more than one has
    /// it, so the component must sit on at most one entity.
    /// </summary>
    public GameInfoEntity itemShieldEntity { get { return GetGroup(GameInfoMatcher.ItemShield).GetSingleEntity(); } }
    /// <summary>
    /// Dereferences the entity directly, so reading this with no ItemShield entity throws a
    /// NullReferenceException; check hasItemShield first.
    /// </summary>
    public ItemShieldComponent itemShield { get { return itemShieldEntity.itemShield; } }
    /// <summary>
    /// Repeats the group lookup on every call rather than storing a flag, so it reflects the
    /// current state.
    /// </summary>
    public bool hasItemShield { get { return itemShieldEntity != null; } }

    /// <summary>
    /// Same single-entity rule as the shield: null when absent, an exception when two entities hold
    /// StateInfo.
    /// </summary>
    public GameInfoEntity stateInfoEntity { get { return GetGroup(GameInfoMatcher.StateInfo).GetSingleEntity(); } }
    /// <summary>
    /// Throws when no entity has StateInfo; guard with hasStateInfo.
    /// </summary>
    public StateInfoComponent stateInfo { get { return stateInfoEntity.stateInfo; } }
    public bool hasStateInfo { get { return stateInfoEntity != null; } }
}

public sealed partial class GameInfoMatcher {

    /// <summary>
    /// Each static field caches the matcher for one component index and stays null until its
    /// property is first read.
    /// </summary>
    static IMatcher<GameInfoEntity> _matcherAsset;
    public static IMatcher<GameInfoEntity> Asset { get { return Get(ref _matcherAsset, GameInfoComponentsLookup.Asset); } }
    static IMatcher<GameInfoEntity> _matcherGameTips;
    public static IMatcher<GameInfoEntity> GameTips { get { return Get(ref _matcherGameTips, GameInfoComponentsLookup.GameTips); } }
    static IMatcher<GameInfoEntity> _matcherItemShield;
    public static IMatcher<GameInfoEntity> ItemShield { get { return Get(ref _matcherItemShield, GameInfoComponentsLookup.ItemShield); } }
    static IMatcher<GameInfoEntity> _matcherItemShieldListener;
    public static IMatcher<GameInfoEntity> ItemShieldListener { get { return Get(ref _matcherItemShieldListener, GameInfoComponentsLookup.ItemShieldListener); } }
    static IMatcher<GameInfoEntity> _matcherSliceInfo;
    public static IMatcher<GameInfoEntity> SliceInfo { get { return Get(ref _matcherSliceInfo, GameInfoComponentsLookup.SliceInfo); } }
    static IMatcher<GameInfoEntity> _matcherStateInfo;
    public static IMatcher<GameInfoEntity> StateInfo { get { return Get(ref _matcherStateInfo, GameInfoComponentsLookup.StateInfo); } }
    static IMatcher<GameInfoEntity> _matcherTeardown;
    public static IMatcher<GameInfoEntity> Teardown { get { return Get(ref _matcherTeardown, GameInfoComponentsLookup.Teardown); } }
    static IMatcher<GameInfoEntity> _matcherVibrate;
    public static IMatcher<GameInfoEntity> Vibrate { get { return Get(ref _matcherVibrate, GameInfoComponentsLookup.Vibrate); } }
    static IMatcher<GameInfoEntity> _matcherVibrateListener;
    public static IMatcher<GameInfoEntity> VibrateListener { get { return Get(ref _matcherVibrateListener, GameInfoComponentsLookup.VibrateListener); } }

    /// <summary>
    /// Builds an AllOf matcher for one index on the first call and stores it through the ref, so
    /// every later read returns the same instance. Setting componentNames lets the matcher print
    /// component names instead of bare indices.
    /// </summary>
    static IMatcher<GameInfoEntity> Get(ref IMatcher<GameInfoEntity> cache, int index) {
        if (cache == null) {
            var matcher = (Matcher<GameInfoEntity>)Matcher<GameInfoEntity>.AllOf(index);
            matcher.componentNames = GameInfoComponentsLookup.componentNames;
            cache = matcher;
        }
        return cache;
    }
}

/// <summary>
/// Implemented by objects that want a callback when the entity they are registered on gets the
/// Teardown flag.
/// </summary>
public interface IGameInfoTeardownListener {
    void OnTeardown(GameInfoEntity entity);
}

public sealed class GameInfoTeardownListenerComponent : IComponent {
    /// <summary>
    /// Holds the listeners for this entity alone. The event system copies the list before calling
    /// it, so a listener may remove itself inside OnTeardown.
    /// </summary>
    public List<IGameInfoTeardownListener> value;
}

public sealed class GameInfoTeardownEventSystem : ReactiveSystem<GameInfoEntity> {

    /// <summary>
    /// Reused snapshot list, cleared per entity, so no new list is created for each event.
    /// </summary>
    readonly List<IGameInfoTeardownListener> _listenerBuffer = new List<IGameInfoTeardownListener>();

    public GameInfoTeardownEventSystem(Contexts contexts) : base(contexts.gameInfo) {
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        // Collects an entity at the moment the Teardown flag is added; removing the flag does not
        // trigger this system.
        return context.CreateCollector(GameInfoMatcher.Teardown.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // An entity can change between collection and Execute, so the flag and a listener list
        // must both still be present; an entity with no listener component is skipped.
        return entity.isTeardown && entity.hasGameInfoTeardownListener;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            // Copying the list first means listeners added to or removed from value during
            // callbacks take effect only on the next event, and those changes cannot break the
            // loop below.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gameInfoTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnTeardown(e);
            }
        }
    }
}

public interface IGameTipsListener {
    void OnGameTips(GameInfoEntity entity, TipsInfo tipInfo);
}

public sealed class GameTipsListenerComponent : IComponent {
    public List<IGameTipsListener> value;
}

public sealed class GameTipsEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly List<IGameTipsListener> _listenerBuffer = new List<IGameTipsListener>();

    public GameTipsEventSystem(Contexts contexts) : base(contexts.gameInfo) {
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.GameTips.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // Requires the listener component on the same entity; tips on an entity without listeners
        // are collected and then dropped.
        return entity.hasGameTips && entity.hasGameTipsListener;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            // The component is read once per entity before any listener runs, and each listener
            // receives its TipInfo.
            var component = e.gameTips;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gameTipsListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnGameTips(e, component.TipInfo);
            }
        }
    }
}

public interface IItemShieldListener {
    void OnItemShield(GameInfoEntity entity, bool add, int count);
}

public sealed class ItemShieldListenerComponent : IComponent {
    public List<IItemShieldListener> value;
}

public sealed class ItemShieldEventSystem : ReactiveSystem<GameInfoEntity> {

    /// <summary>
    /// Every entity with an ItemShieldListener, not only the one whose shield changed; the context
    /// keeps this group up to date.
    /// </summary>
    readonly IGroup<GameInfoEntity> _listeners;
    readonly List<GameInfoEntity> _entityBuffer = new List<GameInfoEntity>();
    readonly List<IItemShieldListener> _listenerBuffer = new List<IItemShieldListener>();

    public ItemShieldEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listeners = contexts.gameInfo.GetGroup(GameInfoMatcher.ItemShieldListener);
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.ItemShield.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // Only the shield itself is checked, since the listeners live on the entities in
        // _listeners.
        return entity.hasItemShield;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.itemShield;
            // GetEntities fills _entityBuffer with the group's current members, so listener
            // entities created or destroyed in a callback do not break this loop. For example, one
            // shield change and two listener entities holding three listeners in all give three
            // OnItemShield calls, each with the same Add and Count.
            foreach (var listenerEntity in _listeners.GetEntities(_entityBuffer)) {
                _listenerBuffer.Clear();
                _listenerBuffer.AddRange(listenerEntity.itemShieldListener.value);
                foreach (var listener in _listenerBuffer) {
                    listener.OnItemShield(e, component.Add, component.Count);
                }
            }
        }
    }
}

public interface ISliceInfoListener {
    void OnSliceInfo(GameInfoEntity entity, float currentArea, float totalArea);
}

public sealed class SliceInfoListenerComponent : IComponent {
    public List<ISliceInfoListener> value;
}

public sealed class SliceInfoEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly List<ISliceInfoListener> _listenerBuffer = new List<ISliceInfoListener>();

    public SliceInfoEventSystem(Contexts contexts) : base(contexts.gameInfo) {
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.SliceInfo.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        return entity.hasSliceInfo && entity.hasSliceInfoListener;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            // CurrentArea and TotalArea are passed as they stand; no ratio is computed here.
            var component = e.sliceInfo;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.sliceInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnSliceInfo(e, component.CurrentArea, component.TotalArea);
            }
        }
    }
}

public interface IStateInfoListener {
    void OnStateInfo(GameInfoEntity entity, BattleState state);
}

public sealed class StateInfoListenerComponent : IComponent {
    public List<IStateInfoListener> value;
}

public sealed class StateInfoEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly List<IStateInfoListener> _listenerBuffer = new List<IStateInfoListener>();

    public StateInfoEventSystem(Contexts contexts) : base(contexts.gameInfo) {
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.StateInfo.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        return entity.hasStateInfo && entity.hasStateInfoListener;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            // Only State is forwarded to listeners, read from the component taken before the loop.
            var component = e.stateInfo;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.stateInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnStateInfo(e, component.State);
            }
        }
    }
}

public interface IVibrateListener {
    void OnVibrate(GameInfoEntity entity, float time, Impact impact);
}

public sealed class VibrateListenerComponent : IComponent {
    public List<IVibrateListener> value;
}

public sealed class VibrateEventSystem : ReactiveSystem<GameInfoEntity> {

    /// <summary>
    /// Listener entities for vibration, found through the VibrateListener group rather than on the
    /// vibrating entity.
    /// </summary>
    readonly IGroup<GameInfoEntity> _listeners;
    readonly List<GameInfoEntity> _entityBuffer = new List<GameInfoEntity>();
    readonly List<IVibrateListener> _listenerBuffer = new List<IVibrateListener>();

    public VibrateEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listeners = contexts.gameInfo.GetGroup(GameInfoMatcher.VibrateListener);
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.Vibrate.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        return entity.hasVibrate;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.vibrate;
            // Same snapshot pattern as the shield system: every vibrate event reaches every
            // listener on every listener entity, with Time and Impact read from one component.
            foreach (var listenerEntity in _listeners.GetEntities(_entityBuffer)) {
                _listenerBuffer.Clear();
                _listenerBuffer.AddRange(listenerEntity.vibrateListener.value);
                foreach (var listener in _listenerBuffer) {
                    listener.OnVibrate(e, component.Time, component.Impact);
                }
            }
        }
    }
}

/// <summary>
/// A Feature runs its systems in the order they are added, so within one execute, teardown
/// callbacks fire before tips, shield, slice, state and vibrate callbacks.
/// </summary>
public sealed class GameInfoEventSystems : Feature {

    public GameInfoEventSystems(Contexts contexts) {
        Add(new GameInfoTeardownEventSystem(contexts));
        Add(new GameTipsEventSystem(contexts));
        Add(new ItemShieldEventSystem(contexts));
        Add(new SliceInfoEventSystem(contexts));
        Add(new StateInfoEventSystem(contexts));
        Add(new VibrateEventSystem(contexts));
    }
}
