/*
 * Turns component changes on game entities into callbacks on listener objects stored on those same
 * entities. There are twelve event kinds, and each has three parts: a listener interface, a
 * component holding a list of those listeners, and a reactive system. The system's collector
 * gathers entities that gained the watched component. Filter keeps those that still carry both
 * that component and a listener component, and Execute copies the listener list into a reused
 * buffer and calls each listener with the entity and the component's values. GameEventSystems
 * groups the twelve systems so they run in a fixed order each time the feature executes.
 */
using System.Collections.Generic;
using Entitas;
using iSlash;
using UnityEngine;

/// <summary>
/// The entity is passed in every call, so one listener object can be registered on several entities
/// and still tell them apart.
/// </summary>
public interface ICutInfoListener {
    void OnCutInfo(GameEntity entity, ShapePoint[] shapePoints1, ShapePoint[] shapePoints2, Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, float cutInterval, float slicePower);
}

/// <summary>
/// Holds the listeners to notify for this entity; the event systems only read this list and never
/// add or remove entries, so registration is left to whoever owns the entity.
/// </summary>
public sealed class CutInfoListenerComponent : IComponent {
    public List<ICutInfoListener> value;
}

public sealed class CutInfoEventSystem : ReactiveSystem<GameEntity> {

    /// <summary>
    /// Scratch list reused for every entity. Execute copies the listeners here before calling them,
    /// so a listener that edits the component's list during its callback does not change the list
    /// being enumerated, which would make the enumeration throw. Reusing one buffer avoids
    /// allocating a copy per entity.
    /// </summary>
    readonly List<ICutInfoListener> _listenerBuffer = new List<ICutInfoListener>();

    public CutInfoEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        // Collects entities that gained CutInfo; they are handed to Filter and Execute on the
        // system's next run, not at the moment of the change.
        return context.CreateCollector(GameMatcher.CutInfo.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Rechecks CutInfo because it may have been removed between collection and execution;
        // entities without a listener component are dropped here, so Execute can read both
        // components without checks.
        return entity.hasCutInfo && entity.hasCutInfoListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.cutInfo;
            // Clearing first matters because the buffer still holds the previous entity's
            // listeners; without it those listeners would be called again for this entity.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.cutInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                // Listeners are called in list order. An exception thrown by one leaves Execute,
                // so later listeners and the remaining entities of the batch are not called.
                listener.OnCutInfo(e, component.shapePoints1, component.shapePoints2, component.point1, component.point2, component.usingFirstShape, component.firstShapeIsToTheRightOfCut, component.cutInterval, component.SlicePower);
            }
        }
    }
}

public interface IDartColorListener {
    /// <summary>
    /// Color and intervalTime are passed straight from the component's Color and IntervalTime
    /// fields.
    /// </summary>
    void OnDartColor(GameEntity entity, Color color, float intervalTime);
}

public sealed class DartColorListenerComponent : IComponent {
    public List<IDartColorListener> value;
}

public sealed class DartColorEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IDartColorListener> _listenerBuffer = new List<IDartColorListener>();

    public DartColorEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.DartColor.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // An entity whose listener list is empty still passes this check; the buffer then stays
        // empty and no callback is made.
        return entity.hasDartColor && entity.hasDartColorListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.dartColor;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.dartColorListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDartColor(e, component.Color, component.IntervalTime);
            }
        }
    }
}

public interface IDartEffectListener {
    /// <summary>
    /// The effect node name is forwarded unchanged from the component's EffectNodeName; this system
    /// does not look it up or check it.
    /// </summary>
    void OnDartEffect(GameEntity entity, string effectNodeName);
}

public sealed class DartEffectListenerComponent : IComponent {
    public List<IDartEffectListener> value;
}

public sealed class DartEffectEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IDartEffectListener> _listenerBuffer = new List<IDartEffectListener>();

    public DartEffectEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.DartEffect.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasDartEffect && entity.hasDartEffectListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.dartEffect;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.dartEffectListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDartEffect(e, component.EffectNodeName);
            }
        }
    }
}

/// <summary>
/// Carries no data beyond the entity, since DartFrozen is a flag component and the event only
/// reports that the flag was set.
/// </summary>
public interface IDartFrozenListener {
    void OnDartFrozen(GameEntity entity);
}

public sealed class DartFrozenListenerComponent : IComponent {
    public List<IDartFrozenListener> value;
}

public sealed class DartFrozenEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IDartFrozenListener> _listenerBuffer = new List<IDartFrozenListener>();

    public DartFrozenEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.DartFrozen.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Uses isDartFrozen because the flag has no fields. If the flag was set and then cleared
        // before the system runs, the entity is skipped, so no callback is made.
        return entity.isDartFrozen && entity.hasDartFrozenListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        // No component is read here, as a flag has no values to pass on.
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.dartFrozenListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDartFrozen(e);
            }
        }
    }
}

public interface IGameColorListener {
    /// <summary>
    /// The trigger is the Color component, while the listener component is GameColorListener, so an
    /// entity needs both to be notified.
    /// </summary>
    void OnColor(GameEntity entity, Color color);
}

public sealed class GameColorListenerComponent : IComponent {
    public List<IGameColorListener> value;
}

public sealed class GameColorEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IGameColorListener> _listenerBuffer = new List<IGameColorListener>();

    public GameColorEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Color.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasColor && entity.hasGameColorListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.color;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gameColorListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnColor(e, component.Color);
            }
        }
    }
}

public interface IGameDestroyedListener {
    /// <summary>
    /// The DestroyType comes from the Destroyed component's Type field; the system only reports it
    /// and does not remove or destroy the entity itself.
    /// </summary>
    void OnDestroyed(GameEntity entity, DestroyType type);
}

public sealed class GameDestroyedListenerComponent : IComponent {
    public List<IGameDestroyedListener> value;
}

public sealed class GameDestroyedEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IGameDestroyedListener> _listenerBuffer = new List<IGameDestroyedListener>();

    public GameDestroyedEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Destroyed.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Destroyed is a component with data here, not a flag, so the check is hasDestroyed rather
        // than an is-flag.
        return entity.hasDestroyed && entity.hasGameDestroyedListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.destroyed;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gameDestroyedListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDestroyed(e, component.Type);
            }
        }
    }
}

public interface IGameEffectStatusListener {
    /// <summary>
    /// Both true and false reach listeners, because the trigger is the EffectStatus component being
    /// added, not its value.
    /// </summary>
    void OnEffectStatus(GameEntity entity, bool status);
}

public sealed class GameEffectStatusListenerComponent : IComponent {
    public List<IGameEffectStatusListener> value;
}

public sealed class GameEffectStatusEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IGameEffectStatusListener> _listenerBuffer = new List<IGameEffectStatusListener>();

    public GameEffectStatusEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.EffectStatus.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasEffectStatus && entity.hasGameEffectStatusListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.effectStatus;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gameEffectStatusListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnEffectStatus(e, component.Status);
            }
        }
    }
}

public interface IGamePositionListener {
    /// <summary>
    /// The position is forwarded as a Vector2 from the Position component's Position field.
    /// </summary>
    void OnPosition(GameEntity entity, Vector2 position);
}

public sealed class GamePositionListenerComponent : IComponent {
    public List<IGamePositionListener> value;
}

public sealed class GamePositionEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IGamePositionListener> _listenerBuffer = new List<IGamePositionListener>();

    public GamePositionEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        // This system is added after GameDestroyedEventSystem, so in one run destroyed listeners
        // for an entity are called before its position listeners.
        return context.CreateCollector(GameMatcher.Position.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasPosition && entity.hasGamePositionListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.position;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gamePositionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnPosition(e, component.Position);
            }
        }
    }
}

public interface IGameTeardownListener {
    /// <summary>
    /// Teardown is a flag like DartFrozen, so listeners receive only the entity.
    /// </summary>
    void OnTeardown(GameEntity entity);
}

public sealed class GameTeardownListenerComponent : IComponent {
    public List<IGameTeardownListener> value;
}

public sealed class GameTeardownEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IGameTeardownListener> _listenerBuffer = new List<IGameTeardownListener>();

    public GameTeardownEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Teardown.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // The flag is rechecked because it may be cleared before the system runs; such entities
        // get no teardown callback.
        return entity.isTeardown && entity.hasGameTeardownListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.gameTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnTeardown(e);
            }
        }
    }
}

public interface IRewardInfoListener {
    /// <summary>
    /// The item ID and radius are taken from the RewardInfo component's ItemID and Radius fields.
    /// </summary>
    void OnRewardInfo(GameEntity entity, int itemID, float radius);
}

public sealed class RewardInfoListenerComponent : IComponent {
    public List<IRewardInfoListener> value;
}

public sealed class RewardInfoEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IRewardInfoListener> _listenerBuffer = new List<IRewardInfoListener>();

    public RewardInfoEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.RewardInfo.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasRewardInfo && entity.hasRewardInfoListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.rewardInfo;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.rewardInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                // All listeners of one entity read the same component instance captured just
                // above.
                listener.OnRewardInfo(e, component.ItemID, component.Radius);
            }
        }
    }
}

public interface IRotateListener {
    /// <summary>
    /// The single float comes from the Rotate component's Value field.
    /// </summary>
    void OnRotate(GameEntity entity, float value);
}

public sealed class RotateListenerComponent : IComponent {
    public List<IRotateListener> value;
}

public sealed class RotateEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IRotateListener> _listenerBuffer = new List<IRotateListener>();

    public RotateEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Rotate.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasRotate && entity.hasRotateListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.rotate;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.rotateListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnRotate(e, component.Value);
            }
        }
    }
}

public interface IVelocityListener {
    /// <summary>
    /// The Vector2 comes from the Velocity component's Value field.
    /// </summary>
    void OnVelocity(GameEntity entity, Vector2 value);
}

public sealed class VelocityListenerComponent : IComponent {
    public List<IVelocityListener> value;
}

public sealed class VelocityEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IVelocityListener> _listenerBuffer = new List<IVelocityListener>();

    public VelocityEventSystem(Contexts contexts) : base(contexts.game) {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Velocity.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Velocity and its listener component must both still be present when the system runs, or
        // the entity is skipped.
        return entity.hasVelocity && entity.hasVelocityListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.velocity;
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.velocityListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnVelocity(e, component.Value);
            }
        }
    }
}

/// <summary>
/// Entitas runs a feature's child systems in the order they were added, so within one run the
/// listeners of an earlier event type in this list are called before those of a later one.
/// </summary>
public sealed class GameEventSystems : Feature {

    /// <summary>
    /// Each system builds its collector on the game context in its base constructor, so changes
    /// start being collected as soon as this feature is constructed, before its first Execute.
    /// </summary>
    public GameEventSystems(Contexts contexts) {
        Add(new CutInfoEventSystem(contexts));
        Add(new DartColorEventSystem(contexts));
        Add(new DartEffectEventSystem(contexts));
        Add(new DartFrozenEventSystem(contexts));
        Add(new GameColorEventSystem(contexts));
        Add(new GameDestroyedEventSystem(contexts));
        Add(new GameEffectStatusEventSystem(contexts));
        Add(new GamePositionEventSystem(contexts));
        Add(new GameTeardownEventSystem(contexts));
        Add(new RewardInfoEventSystem(contexts));
        Add(new RotateEventSystem(contexts));
        Add(new VelocityEventSystem(contexts));
    }
}
