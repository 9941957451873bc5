/*
 * Gives GameEntity typed access to the components of the Game context and gives GameMatcher a
 * matching set of cached matchers. Each component gets a getter that casts the stored IComponent,
 * often a has-check, and Add, Replace or Remove methods. These methods take an instance from
 * CreateComponent, fill its fields and hand it to the Entitas entity at the index read from
 * GameComponentsLookup. Flag components are switched on and off through bool properties that draw
 * on the component pool or on one shared static instance. Listener components hold a list of
 * callbacks; their helpers edit that list and then replace or remove the component so the entity
 * announces the change. GameMatcher builds a matcher for one lookup index on first use, keeps it
 * in a static field, and offers AllOf for combining matchers.
 */
using System.Collections.Generic;
using Entitas;
using iSlash;
using UnityEngine;

/// <summary>
/// Entity type of the Game context. Accessors index through GameComponentsLookup.
/// </summary>
public sealed partial class GameEntity : Entity, IAssetEntity, ITeardownEntity, IViewEntity {

    /// <summary>
    /// Casts whatever Entitas stores at the Asset index; Entitas throws if the entity does not have
    /// the component, so callers that are unsure check hasAsset first.
    /// </summary>
    public AssetComponent asset { get { return (AssetComponent)GetComponent(GameComponentsLookup.Asset); } }
    /// <summary>
    /// Only a presence test, with no cast and no allocation, so it is the cheap guard to call
    /// before reading the asset getter.
    /// </summary>
    public bool hasAsset { get { return HasComponent(GameComponentsLookup.Asset); } }

    /// <summary>
    /// Uses AddComponent, so calling it on an entity that already has an asset throws in Entitas; a
    /// caller that needs to change the name has no Replace here and must remove the component
    /// first.
    /// </summary>
    public void AddAsset(string newAssetName) {
        var index = GameComponentsLookup.Asset;
        // CreateComponent pops a pooled instance for this index when one exists and otherwise
        // constructs a new one, so the returned object may carry values from an earlier entity
        // until they are overwritten below.
        var component = CreateComponent<AssetComponent>(index);
        component.AssetName = newAssetName;
        // The field is filled before AddComponent runs, so any listener or group reacting to the
        // add already sees the new asset name.
        AddComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas when no Color component is present; hasColor is the guard.
    /// </summary>
    public ColorComponent color { get { return (ColorComponent)GetComponent(GameComponentsLookup.Color); } }
    public bool hasColor { get { return HasComponent(GameComponentsLookup.Color); } }

    /// <summary>
    /// AddComponent on an entity that already has Color throws; no Replace for Color is declared
    /// here, so updating the colour means removing and adding again.
    /// </summary>
    public void AddColor(Color newColor) {
        var index = GameComponentsLookup.Color;
        var component = CreateComponent<ColorComponent>(index);
        component.Color = newColor;
        AddComponent(index, component);
    }

    /// <summary>
    /// Has no matching has-check here, so code reading it must already know the component was
    /// added, or test with HasComponent(GameComponentsLookup.CommonSpeedRatio).
    /// </summary>
    public CommonSpeedRatioComponent commonSpeedRatio { get { return (CommonSpeedRatioComponent)GetComponent(GameComponentsLookup.CommonSpeedRatio); } }

    /// <summary>
    /// The first assignment of the ratio; a second call on the same entity throws because
    /// AddComponent refuses a duplicate index.
    /// </summary>
    public void AddCommonSpeedRatio(float newRatio) {
        var index = GameComponentsLookup.CommonSpeedRatio;
        var component = CreateComponent<CommonSpeedRatioComponent>(index);
        component.Ratio = newRatio;
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceComponent also adds the component when it is missing, so this works whether or not
    /// AddCommonSpeedRatio ran first, and each call gives a fresh ratio to anything observing the
    /// entity.
    /// </summary>
    public void ReplaceCommonSpeedRatio(float newRatio) {
        var index = GameComponentsLookup.CommonSpeedRatio;
        // A fresh or pooled instance is built rather than editing the current one, so the old
        // component can go back to the pool when ReplaceComponent swaps it out.
        var component = CreateComponent<CommonSpeedRatioComponent>(index);
        component.Ratio = newRatio;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// The cut data lives in one component; read it only after hasCutInfo is true, since the cast
    /// is preceded by a lookup that throws when absent.
    /// </summary>
    public CutInfoComponent cutInfo { get { return (CutInfoComponent)GetComponent(GameComponentsLookup.CutInfo); } }
    public bool hasCutInfo { get { return HasComponent(GameComponentsLookup.CutInfo); } }

    /// <summary>
    /// Cut data is only ever set through Replace in this class, so the first call adds the
    /// component and later calls overwrite it while raising the entity's replaced event each time.
    /// </summary>
    public void ReplaceCutInfo(ShapePoint[] newShapePoints1, ShapePoint[] newShapePoints2, Vector2 newPoint1, Vector2 newPoint2, bool newUsingFirstShape, bool newFirstShapeIsToTheRightOfCut, float newCutInterval, float newSlicePower) {
        var index = GameComponentsLookup.CutInfo;
        var component = CreateComponent<CutInfoComponent>(index);
        component.shapePoints1 = newShapePoints1;
        component.shapePoints2 = newShapePoints2;
        component.point1 = newPoint1;
        component.point2 = newPoint2;
        component.usingFirstShape = newUsingFirstShape;
        component.firstShapeIsToTheRightOfCut = newFirstShapeIsToTheRightOfCut;
        component.cutInterval = newCutInterval;
        component.SlicePower = newSlicePower;
        // All eight fields are written before the swap so observers never see a mix of old and new
        // cut values; the shape arrays are stored as passed in.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Holds the callbacks registered for cut changes; it is a separate component so the list can
    /// be added or dropped independently of CutInfo.
    /// </summary>
    public CutInfoListenerComponent cutInfoListener { get { return (CutInfoListenerComponent)GetComponent(GameComponentsLookup.CutInfoListener); } }
    public bool hasCutInfoListener { get { return HasComponent(GameComponentsLookup.CutInfoListener); } }

    /// <summary>
    /// Accepts the whole list at once; the single-listener helpers below route through here so
    /// every change goes through ReplaceComponent.
    /// </summary>
    public void ReplaceCutInfoListener(List<ICutInfoListener> newValue) {
        var index = GameComponentsLookup.CutInfoListener;
        var component = CreateComponent<CutInfoListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Drops the whole listener component at once; Entitas throws if it is not present.
    /// </summary>
    public void RemoveCutInfoListener() {
        RemoveComponent(GameComponentsLookup.CutInfoListener);
    }

    /// <summary>
    /// Registers one callback, creating the list on first use; adding the same listener twice
    /// leaves two entries, since List.Add does not check for duplicates.
    /// </summary>
    public void AddCutInfoListener(ICutInfoListener value) {
        // With an existing component the same list object is reused and grown in place; only when
        // no component exists yet is a new empty list made.
        var listeners = hasCutInfoListener
            ? cutInfoListener.value
            : new List<ICutInfoListener>();
        listeners.Add(value);
        // Replacing even though the list may be the same object makes the entity treat the
        // listener component as changed, so whatever watches it learns of the new listener.
        ReplaceCutInfoListener(listeners);
    }

    /// <summary>
    /// Requires the listener component to exist, because the getter below throws otherwise;
    /// removing a listener that is not in the list still replaces the component.
    /// </summary>
    public void RemoveCutInfoListener(ICutInfoListener value, bool removeComponentWhenEmpty = true) {
        var listeners = cutInfoListener.value;
        // List.Remove deletes only the first equal entry and returns false without error when the
        // value is absent.
        listeners.Remove(value);
        // Example: with two listeners, removing one leaves Count 1 and the component is replaced;
        // removing the last gives Count 0 and, with the default true flag, the whole component is
        // removed.
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveCutInfoListener();
        } else {
            // Reached when listeners remain or when the caller passed false, in which case an
            // empty list is kept on the entity instead of dropping the component.
            ReplaceCutInfoListener(listeners);
        }
    }


    /// <summary>
    /// Holds one integer, ToDartID; the cast fails in Entitas when the component is absent, so test
    /// hasDardToBamboo first.
    /// </summary>
    public DardToBambooComponent dardToBamboo { get { return (DardToBambooComponent)GetComponent(GameComponentsLookup.DardToBamboo); } }
    public bool hasDardToBamboo { get { return HasComponent(GameComponentsLookup.DardToBamboo); } }

    /// <summary>
    /// Add semantics: a second call on the same entity throws, so only one ToDartID can be attached
    /// at a time.
    /// </summary>
    public void AddDardToBamboo(int newToDartID) {
        var index = GameComponentsLookup.DardToBamboo;
        var component = CreateComponent<DardToBambooComponent>(index);
        component.ToDartID = newToDartID;
        AddComponent(index, component);
    }

    /// <summary>
    /// Colour and interval travel together in one component, so any reader gets both values from
    /// the same Replace call.
    /// </summary>
    public DartColorComponent dartColor { get { return (DartColorComponent)GetComponent(GameComponentsLookup.DartColor); } }
    public bool hasDartColor { get { return HasComponent(GameComponentsLookup.DartColor); } }

    /// <summary>
    /// Only a Replace form exists here, so it both attaches the component the first time and
    /// updates it afterwards, raising a replaced notification on updates.
    /// </summary>
    public void ReplaceDartColor(Color newColor, float newIntervalTime) {
        var index = GameComponentsLookup.DartColor;
        var component = CreateComponent<DartColorComponent>(index);
        component.Color = newColor;
        component.IntervalTime = newIntervalTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// The list of callbacks tied to DartColor changes; it follows the same add, replace and remove
    /// pattern as the cut listeners.
    /// </summary>
    public DartColorListenerComponent dartColorListener { get { return (DartColorListenerComponent)GetComponent(GameComponentsLookup.DartColorListener); } }
    public bool hasDartColorListener { get { return HasComponent(GameComponentsLookup.DartColorListener); } }

    public void ReplaceDartColorListener(List<IDartColorListener> newValue) {
        var index = GameComponentsLookup.DartColorListener;
        var component = CreateComponent<DartColorListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDartColorListener() {
        RemoveComponent(GameComponentsLookup.DartColorListener);
    }

    /// <summary>
    /// Reuses the existing list when present and then replaces the component so the change is
    /// announced; duplicates are kept.
    /// </summary>
    public void AddDartColorListener(IDartColorListener value) {
        var listeners = hasDartColorListener
            ? dartColorListener.value
            : new List<IDartColorListener>();
        listeners.Add(value);
        ReplaceDartColorListener(listeners);
    }

    /// <summary>
    /// Throws if no DartColor listener component exists; with removeComponentWhenEmpty false an
    /// empty list stays attached after the last removal.
    /// </summary>
    public void RemoveDartColorListener(IDartColorListener value, bool removeComponentWhenEmpty = true) {
        var listeners = dartColorListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveDartColorListener();
        } else {
            ReplaceDartColorListener(listeners);
        }
    }


    /// <summary>
    /// Read-only access with no has-check here; reading it on an entity without the component
    /// throws.
    /// </summary>
    public DartDoomComponent dartDoom { get { return (DartDoomComponent)GetComponent(GameComponentsLookup.DartDoom); } }

    /// <summary>
    /// Explode time, elapsed time and status are set together; passing an elapsed time greater than
    /// the explode time is not checked here.
    /// </summary>
    public void AddDartDoom(float newExplodeTime, float newElapsedExplodeTime, DoomDartStatus newStatus) {
        var index = GameComponentsLookup.DartDoom;
        var component = CreateComponent<DartDoomComponent>(index);
        component.ExplodeTime = newExplodeTime;
        component.ElapsedExplodeTime = newElapsedExplodeTime;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Ties this entity to another by the integer MotherComponentID plus a distance; the id is
    /// stored as given and not resolved here.
    /// </summary>
    public DartDragonChildComponent dartDragonChild { get { return (DartDragonChildComponent)GetComponent(GameComponentsLookup.DartDragonChild); } }
    public bool hasDartDragonChild { get { return HasComponent(GameComponentsLookup.DartDragonChild); } }

    /// <summary>
    /// Add semantics mean one mother reference per entity; a second call throws until
    /// RemoveDartDragonChild clears it.
    /// </summary>
    public void AddDartDragonChild(int newMotherComponentID, float newDistance) {
        var index = GameComponentsLookup.DartDragonChild;
        var component = CreateComponent<DartDragonChildComponent>(index);
        component.MotherComponentID = newMotherComponentID;
        component.Distance = newDistance;
        AddComponent(index, component);
    }

    /// <summary>
    /// Detaches the child data; Entitas throws when the component is already gone, so pair it with
    /// hasDartDragonChild when unsure.
    /// </summary>
    public void RemoveDartDragonChild() {
        RemoveComponent(GameComponentsLookup.DartDragonChild);
    }

    /// <summary>
    /// Only read access is declared here; the component must have been attached elsewhere before
    /// this getter is used.
    /// </summary>
    public DartEffectComponent dartEffect { get { return (DartEffectComponent)GetComponent(GameComponentsLookup.DartEffect); } }
    public bool hasDartEffect { get { return HasComponent(GameComponentsLookup.DartEffect); } }

    /// <summary>
    /// Callbacks for DartEffect changes, kept in the same list-in-a-component form as the other
    /// listener components.
    /// </summary>
    public DartEffectListenerComponent dartEffectListener { get { return (DartEffectListenerComponent)GetComponent(GameComponentsLookup.DartEffectListener); } }
    public bool hasDartEffectListener { get { return HasComponent(GameComponentsLookup.DartEffectListener); } }

    public void ReplaceDartEffectListener(List<IDartEffectListener> newValue) {
        var index = GameComponentsLookup.DartEffectListener;
        var component = CreateComponent<DartEffectListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDartEffectListener() {
        RemoveComponent(GameComponentsLookup.DartEffectListener);
    }

    /// <summary>
    /// First registration creates the list; later ones append to the same list and replace the
    /// component so observers see the change.
    /// </summary>
    public void AddDartEffectListener(IDartEffectListener value) {
        var listeners = hasDartEffectListener
            ? dartEffectListener.value
            : new List<IDartEffectListener>();
        listeners.Add(value);
        ReplaceDartEffectListener(listeners);
    }

    /// <summary>
    /// The listener component must already exist; removing the final entry removes the component
    /// unless removeComponentWhenEmpty is false.
    /// </summary>
    public void RemoveDartEffectListener(IDartEffectListener value, bool removeComponentWhenEmpty = true) {
        var listeners = dartEffectListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveDartEffectListener();
        } else {
            ReplaceDartEffectListener(listeners);
        }
    }


    /// <summary>
    /// No has-check is declared for this component here, so callers must know it was added or test
    /// the index directly.
    /// </summary>
    public DartFissionChildComponent dartFissionChild { get { return (DartFissionChildComponent)GetComponent(GameComponentsLookup.DartFissionChild); } }

    /// <summary>
    /// Speed and MotherComponentID are stored together; the id is a plain integer and nothing here
    /// checks that it refers to a live entity.
    /// </summary>
    public void AddDartFissionChild(float newFissionSpeed, int newMotherComponentID) {
        var index = GameComponentsLookup.DartFissionChild;
        var component = CreateComponent<DartFissionChildComponent>(index);
        component.FissionSpeed = newFissionSpeed;
        component.MotherComponentID = newMotherComponentID;
        AddComponent(index, component);
    }


    /// <summary>
    /// Read without a has-check here, so reading it on an entity that lacks the component throws.
    /// </summary>
    public DartFissionComponent dartFission { get { return (DartFissionComponent)GetComponent(GameComponentsLookup.DartFission); } }

    /// <summary>
    /// Every timing, count and status value is passed at once; nothing here checks that the counts
    /// match the length of the id array.
    /// </summary>
    public void AddDartFission(float newCalcTime, float newFissionTime, float newRecoveryTime, int newFissionChildCount, int newRecoveryChildCount, float newFissionIntervalTime, float newRecoveryIntervalTime, int[] newFissionChildComponentIDs, FissionDartStatus newStatus) {
        var index = GameComponentsLookup.DartFission;
        var component = CreateComponent<DartFissionComponent>(index);
        component.CalcTime = newCalcTime;
        component.FissionTime = newFissionTime;
        component.RecoveryTime = newRecoveryTime;
        component.FissionChildCount = newFissionChildCount;
        component.RecoveryChildCount = newRecoveryChildCount;
        component.FissionIntervalTime = newFissionIntervalTime;
        component.RecoveryIntervalTime = newRecoveryIntervalTime;
        // The id array is assigned as passed; a null array is accepted here and only fails where
        // it is later read.
        component.FissionChildComponentIDs = newFissionChildComponentIDs;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Holds a single integer ComponentID; check hasDartFissionRecovery before reading since the
    /// getter throws on absence.
    /// </summary>
    public DartFissionRecoveryComponent dartFissionRecovery { get { return (DartFissionRecoveryComponent)GetComponent(GameComponentsLookup.DartFissionRecovery); } }
    public bool hasDartFissionRecovery { get { return HasComponent(GameComponentsLookup.DartFissionRecovery); } }

    /// <summary>
    /// Add semantics: calling it twice on one entity throws, so an existing recovery link must be
    /// removed by other means first.
    /// </summary>
    public void AddDartFissionRecovery(int newComponentID) {
        var index = GameComponentsLookup.DartFissionRecovery;
        var component = CreateComponent<DartFissionRecoveryComponent>(index);
        component.ComponentID = newComponentID;
        AddComponent(index, component);
    }

    /// <summary>
    /// One shared instance used when the pool is empty; the setter below writes no fields on it, so
    /// the same object can serve every entity that sets the flag.
    /// </summary>
    static readonly DartFrozenComponent dartFrozenComponent = new DartFrozenComponent();

    /// <summary>
    /// A flag component: its presence alone is the value, so the getter is just a has-check and the
    /// setter adds or removes.
    /// </summary>
    public bool isDartFrozen {
        get { return HasComponent(GameComponentsLookup.DartFrozen); }
        set {
            // Comparing with the current state first makes repeated sets harmless: setting true
            // twice adds once, and setting false on an entity without the flag does nothing
            // instead of throwing.
            if (value != isDartFrozen) {
                var index = GameComponentsLookup.DartFrozen;
                if (value) {
                    // The pool for this index collects components removed from entities, so a
                    // removed flag instance may be handed out again here.
                    var componentPool = GetComponentPool(index);
                    // Example: with two pooled instances the top one is popped and used; with zero
                    // the shared static instance is added instead.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : dartFrozenComponent;
                    // Adding the component is what makes the flag true; groups matching DartFrozen
                    // pick the entity up from here.
                    AddComponent(index, component);
                } else {
                    // Removing the component is what makes the flag false; Entitas returns the
                    // removed instance to the pool used above.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Callbacks for DartFrozen changes; the flag itself has no value, so these react to the
    /// component being added or removed.
    /// </summary>
    public DartFrozenListenerComponent dartFrozenListener { get { return (DartFrozenListenerComponent)GetComponent(GameComponentsLookup.DartFrozenListener); } }
    public bool hasDartFrozenListener { get { return HasComponent(GameComponentsLookup.DartFrozenListener); } }

    public void ReplaceDartFrozenListener(List<IDartFrozenListener> newValue) {
        var index = GameComponentsLookup.DartFrozenListener;
        var component = CreateComponent<DartFrozenListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDartFrozenListener() {
        RemoveComponent(GameComponentsLookup.DartFrozenListener);
    }

    /// <summary>
    /// Creates the list on first use and otherwise appends to the existing one, then replaces the
    /// component so the change is announced.
    /// </summary>
    public void AddDartFrozenListener(IDartFrozenListener value) {
        var listeners = hasDartFrozenListener
            ? dartFrozenListener.value
            : new List<IDartFrozenListener>();
        listeners.Add(value);
        ReplaceDartFrozenListener(listeners);
    }

    /// <summary>
    /// Throws if no frozen-listener component is present; an absent value leaves the list as it was
    /// but still causes a replace or removal.
    /// </summary>
    public void RemoveDartFrozenListener(IDartFrozenListener value, bool removeComponentWhenEmpty = true) {
        var listeners = dartFrozenListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveDartFrozenListener();
        } else {
            ReplaceDartFrozenListener(listeners);
        }
    }

    /// <summary>
    /// Shared instance for the DartIgnoreObstacle flag, used only when the pool for that index has
    /// nothing to pop.
    /// </summary>
    static readonly DartIgnoreObstacleComponent dartIgnoreObstacleComponent = new DartIgnoreObstacleComponent();

    /// <summary>
    /// Same flag pattern as isDartFrozen: the value is whether the component exists, and setting
    /// the current value again changes nothing.
    /// </summary>
    public bool isDartIgnoreObstacle {
        get { return HasComponent(GameComponentsLookup.DartIgnoreObstacle); }
        set {
            if (value != isDartIgnoreObstacle) {
                var index = GameComponentsLookup.DartIgnoreObstacle;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : dartIgnoreObstacleComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Table id, speed, radius and hierarchy live in one component; check hasDartInfo before
    /// reading.
    /// </summary>
    public DartInfoComponent dartInfo { get { return (DartInfoComponent)GetComponent(GameComponentsLookup.DartInfo); } }
    public bool hasDartInfo { get { return HasComponent(GameComponentsLookup.DartInfo); } }

    /// <summary>
    /// Add semantics only; the values cannot be changed later through this class without removing
    /// the component first.
    /// </summary>
    public void AddDartInfo(int newTableID, float newSpeed, float newRadius, int newHierarchy) {
        var index = GameComponentsLookup.DartInfo;
        var component = CreateComponent<DartInfoComponent>(index);
        component.TableID = newTableID;
        component.Speed = newSpeed;
        component.Radius = newRadius;
        component.Hierarchy = newHierarchy;
        AddComponent(index, component);
    }

    /// <summary>
    /// Shared instance for the DartMove flag when the pool is empty.
    /// </summary>
    static readonly DartMoveComponent dartMoveComponent = new DartMoveComponent();

    /// <summary>
    /// Switching this to true adds the DartMove flag component and false removes it; the guard
    /// makes redundant sets no-ops.
    /// </summary>
    public bool isDartMove {
        get { return HasComponent(GameComponentsLookup.DartMove); }
        set {
            if (value != isDartMove) {
                var index = GameComponentsLookup.DartMove;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : dartMoveComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// A single bool CanSlash; the component's presence and its value are separate things, so
    /// hasDartSlash true does not mean CanSlash is true.
    /// </summary>
    public DartSlashComponent dartSlash { get { return (DartSlashComponent)GetComponent(GameComponentsLookup.DartSlash); } }
    public bool hasDartSlash { get { return HasComponent(GameComponentsLookup.DartSlash); } }

    /// <summary>
    /// Add semantics: a second call on the same entity throws, and no Replace exists here to change
    /// CanSlash.
    /// </summary>
    public void AddDartSlash(bool newCanSlash) {
        var index = GameComponentsLookup.DartSlash;
        var component = CreateComponent<DartSlashComponent>(index);
        component.CanSlash = newCanSlash;
        AddComponent(index, component);
    }

    /// <summary>
    /// The destroy reason is stored as a DestroyType; check hasDestroyed before reading it.
    /// </summary>
    public DestroyedComponent destroyed { get { return (DestroyedComponent)GetComponent(GameComponentsLookup.Destroyed); } }
    public bool hasDestroyed { get { return HasComponent(GameComponentsLookup.Destroyed); } }

    /// <summary>
    /// Throws if the entity already carries Destroyed, so code that may mark an entity twice should
    /// use ReplaceDestroyed instead.
    /// </summary>
    public void AddDestroyed(DestroyType newType) {
        var index = GameComponentsLookup.Destroyed;
        var component = CreateComponent<DestroyedComponent>(index);
        component.Type = newType;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the component if missing and otherwise overwrites the type; example: an entity marked
    /// once and then marked again with another type ends with the second type and a replaced
    /// notification.
    /// </summary>
    public void ReplaceDestroyed(DestroyType newType) {
        var index = GameComponentsLookup.Destroyed;
        var component = CreateComponent<DestroyedComponent>(index);
        component.Type = newType;
        ReplaceComponent(index, component);
    }


    /// <summary>
    /// No has-check is declared here, so reading it requires prior knowledge that AddDestroyFrame
    /// ran.
    /// </summary>
    public DestroyFrameComponent destroyFrame { get { return (DestroyFrameComponent)GetComponent(GameComponentsLookup.DestroyFrame); } }

    /// <summary>
    /// Stores an integer frame value once; a second call on the same entity throws.
    /// </summary>
    public void AddDestroyFrame(int newFrame) {
        var index = GameComponentsLookup.DestroyFrame;
        var component = CreateComponent<DestroyFrameComponent>(index);
        component.Frame = newFrame;
        AddComponent(index, component);
    }

    /// <summary>
    /// A bool Status wrapped in a component; presence and the bool are distinct, so check
    /// hasEffectStatus and then read Status.
    /// </summary>
    public EffectStatusComponent effectStatus { get { return (EffectStatusComponent)GetComponent(GameComponentsLookup.EffectStatus); } }
    public bool hasEffectStatus { get { return HasComponent(GameComponentsLookup.EffectStatus); } }

    /// <summary>
    /// Replace-only, so it serves both the first assignment and later toggles, each time raising
    /// the entity's change notification.
    /// </summary>
    public void ReplaceEffectStatus(bool newStatus) {
        var index = GameComponentsLookup.EffectStatus;
        var component = CreateComponent<EffectStatusComponent>(index);
        component.Status = newStatus;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Two integer ids stored side by side; nothing here checks that they differ or that the
    /// entities they name exist.
    /// </summary>
    public ElectricComponent electric { get { return (ElectricComponent)GetComponent(GameComponentsLookup.Electric); } }
    public bool hasElectric { get { return HasComponent(GameComponentsLookup.Electric); } }

    /// <summary>
    /// Add semantics: the pair is fixed once attached, since no Replace is declared for Electric
    /// here.
    /// </summary>
    public void AddElectric(int newPodComponentID1, int newPodComponentID2) {
        var index = GameComponentsLookup.Electric;
        var component = CreateComponent<ElectricComponent>(index);
        component.PodComponentID1 = newPodComponentID1;
        component.PodComponentID2 = newPodComponentID2;
        AddComponent(index, component);
    }

    /// <summary>
    /// Holds one radius value; check hasElectricPod before reading.
    /// </summary>
    public ElectricPodComponent electricPod { get { return (ElectricPodComponent)GetComponent(GameComponentsLookup.ElectricPod); } }
    public bool hasElectricPod { get { return HasComponent(GameComponentsLookup.ElectricPod); } }

    /// <summary>
    /// A second call on the same entity throws because AddComponent refuses a duplicate component.
    /// </summary>
    public void AddElectricPod(float newRadius) {
        var index = GameComponentsLookup.ElectricPod;
        var component = CreateComponent<ElectricPodComponent>(index);
        component.radius = newRadius;
        AddComponent(index, component);
    }

    /// <summary>
    /// Only the getter exists here; reading it on an entity without FaceInfo throws.
    /// </summary>
    public FaceInfoComponent faceInfo { get { return (FaceInfoComponent)GetComponent(GameComponentsLookup.FaceInfo); } }

    /// <summary>
    /// Only read access and a has-check are declared for this listener component here.
    /// </summary>
    public GameColorListenerComponent gameColorListener { get { return (GameColorListenerComponent)GetComponent(GameComponentsLookup.GameColorListener); } }
    public bool hasGameColorListener { get { return HasComponent(GameComponentsLookup.GameColorListener); } }

    /// <summary>
    /// Callbacks for Destroyed changes on this entity, kept as a list inside one component.
    /// </summary>
    public GameDestroyedListenerComponent gameDestroyedListener { get { return (GameDestroyedListenerComponent)GetComponent(GameComponentsLookup.GameDestroyedListener); } }
    public bool hasGameDestroyedListener { get { return HasComponent(GameComponentsLookup.GameDestroyedListener); } }

    public void ReplaceGameDestroyedListener(List<IGameDestroyedListener> newValue) {
        var index = GameComponentsLookup.GameDestroyedListener;
        var component = CreateComponent<GameDestroyedListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGameDestroyedListener() {
        RemoveComponent(GameComponentsLookup.GameDestroyedListener);
    }

    /// <summary>
    /// Appends to the existing list when the component is present, otherwise starts a new one, then
    /// replaces the component to announce it.
    /// </summary>
    public void AddGameDestroyedListener(IGameDestroyedListener value) {
        var listeners = hasGameDestroyedListener
            ? gameDestroyedListener.value
            : new List<IGameDestroyedListener>();
        listeners.Add(value);
        ReplaceGameDestroyedListener(listeners);
    }

    /// <summary>
    /// Requires the component to exist; with the default flag, removing the last destroyed-listener
    /// removes the component entirely.
    /// </summary>
    public void RemoveGameDestroyedListener(IGameDestroyedListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameDestroyedListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameDestroyedListener();
        } else {
            ReplaceGameDestroyedListener(listeners);
        }
    }

    /// <summary>
    /// Callbacks for EffectStatus changes, using the same list-holding component pattern.
    /// </summary>
    public GameEffectStatusListenerComponent gameEffectStatusListener { get { return (GameEffectStatusListenerComponent)GetComponent(GameComponentsLookup.GameEffectStatusListener); } }
    public bool hasGameEffectStatusListener { get { return HasComponent(GameComponentsLookup.GameEffectStatusListener); } }

    public void ReplaceGameEffectStatusListener(List<IGameEffectStatusListener> newValue) {
        var index = GameComponentsLookup.GameEffectStatusListener;
        var component = CreateComponent<GameEffectStatusListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGameEffectStatusListener() {
        RemoveComponent(GameComponentsLookup.GameEffectStatusListener);
    }

    /// <summary>
    /// The same list object is reused across registrations; replacing the component with a new
    /// wrapper around it is what signals the change.
    /// </summary>
    public void AddGameEffectStatusListener(IGameEffectStatusListener value) {
        var listeners = hasGameEffectStatusListener
            ? gameEffectStatusListener.value
            : new List<IGameEffectStatusListener>();
        listeners.Add(value);
        ReplaceGameEffectStatusListener(listeners);
    }

    /// <summary>
    /// Example: one registered listener removed with removeComponentWhenEmpty false leaves an empty
    /// list attached, so hasGameEffectStatusListener stays true.
    /// </summary>
    public void RemoveGameEffectStatusListener(IGameEffectStatusListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameEffectStatusListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameEffectStatusListener();
        } else {
            ReplaceGameEffectStatusListener(listeners);
        }
    }

    /// <summary>
    /// Callbacks for Position changes; they sit on the entity alongside the Position component they
    /// watch.
    /// </summary>
    public GamePositionListenerComponent gamePositionListener { get { return (GamePositionListenerComponent)GetComponent(GameComponentsLookup.GamePositionListener); } }
    public bool hasGamePositionListener { get { return HasComponent(GameComponentsLookup.GamePositionListener); } }

    public void ReplaceGamePositionListener(List<IGamePositionListener> newValue) {
        var index = GameComponentsLookup.GamePositionListener;
        var component = CreateComponent<GamePositionListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGamePositionListener() {
        RemoveComponent(GameComponentsLookup.GamePositionListener);
    }

    /// <summary>
    /// Adding a position listener does not call it immediately; it is only stored and the listener
    /// component replaced.
    /// </summary>
    public void AddGamePositionListener(IGamePositionListener value) {
        var listeners = hasGamePositionListener
            ? gamePositionListener.value
            : new List<IGamePositionListener>();
        listeners.Add(value);
        ReplaceGamePositionListener(listeners);
    }

    /// <summary>
    /// Throws if no position-listener component exists; passing a listener that was never added
    /// still triggers a replace or removal.
    /// </summary>
    public void RemoveGamePositionListener(IGamePositionListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gamePositionListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGamePositionListener();
        } else {
            ReplaceGamePositionListener(listeners);
        }
    }

    /// <summary>
    /// Callbacks tied to the Teardown flag, kept as a list in their own component.
    /// </summary>
    public GameTeardownListenerComponent gameTeardownListener { get { return (GameTeardownListenerComponent)GetComponent(GameComponentsLookup.GameTeardownListener); } }
    public bool hasGameTeardownListener { get { return HasComponent(GameComponentsLookup.GameTeardownListener); } }

    public void ReplaceGameTeardownListener(List<IGameTeardownListener> newValue) {
        var index = GameComponentsLookup.GameTeardownListener;
        var component = CreateComponent<GameTeardownListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGameTeardownListener() {
        RemoveComponent(GameComponentsLookup.GameTeardownListener);
    }

    /// <summary>
    /// First call creates the list; later calls grow it, and duplicates are allowed.
    /// </summary>
    public void AddGameTeardownListener(IGameTeardownListener value) {
        var listeners = hasGameTeardownListener
            ? gameTeardownListener.value
            : new List<IGameTeardownListener>();
        listeners.Add(value);
        ReplaceGameTeardownListener(listeners);
    }

    /// <summary>
    /// When the list empties and the flag is true the component is removed, so
    /// hasGameTeardownListener turns false.
    /// </summary>
    public void RemoveGameTeardownListener(IGameTeardownListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameTeardownListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameTeardownListener();
        } else {
            ReplaceGameTeardownListener(listeners);
        }
    }

    /// <summary>
    /// Read-only with no has-check here; reading on an entity without an ID throws.
    /// </summary>
    public IDComponent iD { get { return (IDComponent)GetComponent(GameComponentsLookup.ID); } }

    /// <summary>
    /// The id can be attached only once per entity; a second AddID throws and no Replace is
    /// declared.
    /// </summary>
    public void AddID(int newID) {
        var index = GameComponentsLookup.ID;
        var component = CreateComponent<IDComponent>(index);
        component.ID = newID;
        AddComponent(index, component);
    }

    /// <summary>
    /// Shared instance for the IgnoreObstruct flag, used when the pool for its index is empty.
    /// </summary>
    static readonly IgnoreObstructComponent ignoreObstructComponent = new IgnoreObstructComponent();

    /// <summary>
    /// The flag is the presence of the component; the equality guard means setting the current
    /// value again neither adds nor removes.
    /// </summary>
    public bool isIgnoreObstruct {
        get { return HasComponent(GameComponentsLookup.IgnoreObstruct); }
        set {
            if (value != isIgnoreObstruct) {
                var index = GameComponentsLookup.IgnoreObstruct;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : ignoreObstructComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// No has-check is declared here, so callers must know AddItemBonus ran before reading.
    /// </summary>
    public ItemBonusComponent itemBonus { get { return (ItemBonusComponent)GetComponent(GameComponentsLookup.ItemBonus); } }

    /// <summary>
    /// Six values go in together, including the slice points, the shape array and an initial
    /// position; no validation is done here.
    /// </summary>
    public void AddItemBonus(int newTableID, float newSlicePower, Vector2 newPoint1, Vector2 newPoint2, ShapePoint[] newShapePoints, Vector3 newInitPosition) {
        var index = GameComponentsLookup.ItemBonus;
        var component = CreateComponent<ItemBonusComponent>(index);
        component.TableID = newTableID;
        component.slicePower = newSlicePower;
        component.Point1 = newPoint1;
        component.Point2 = newPoint2;
        component.shapePoints = newShapePoints;
        component.InitPosition = newInitPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Holds a string id and an ItemInfo; check hasItemInfo before reading since the getter throws
    /// on absence.
    /// </summary>
    public ItemInfoComponent itemInfo { get { return (ItemInfoComponent)GetComponent(GameComponentsLookup.ItemInfo); } }
    public bool hasItemInfo { get { return HasComponent(GameComponentsLookup.ItemInfo); } }

    /// <summary>
    /// A second call on the same entity throws, since the component can only be added once.
    /// </summary>
    public void AddItemInfo(string newID, ItemInfo newInfo) {
        var index = GameComponentsLookup.ItemInfo;
        var component = CreateComponent<ItemInfoComponent>(index);
        component.ID = newID;
        component.Info = newInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Shared instance for the ItemPowerBlade flag when no pooled one is available.
    /// </summary>
    static readonly ItemPowerBladeComponent itemPowerBladeComponent = new ItemPowerBladeComponent();

    /// <summary>
    /// Setting true when the flag is already present, or false when it is absent, returns without
    /// touching the entity.
    /// </summary>
    public bool isItemPowerBlade {
        get { return HasComponent(GameComponentsLookup.ItemPowerBlade); }
        set {
            if (value != isItemPowerBlade) {
                var index = GameComponentsLookup.ItemPowerBlade;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : itemPowerBladeComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds a BaseController reference; no has-check is declared here.
    /// </summary>
    public MainContrllerComponent mainContrller { get { return (MainContrllerComponent)GetComponent(GameComponentsLookup.MainContrller); } }

    /// <summary>
    /// Throws if the entity already has the controller component; use ReplaceMainContrller to swap
    /// controllers.
    /// </summary>
    public void AddMainContrller(BaseController newController) {
        var index = GameComponentsLookup.MainContrller;
        var component = CreateComponent<MainContrllerComponent>(index);
        component.Controller = newController;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the component when missing and swaps in the new controller otherwise, raising a
    /// replaced notification each time.
    /// </summary>
    public void ReplaceMainContrller(BaseController newController) {
        var index = GameComponentsLookup.MainContrller;
        var component = CreateComponent<MainContrllerComponent>(index);
        component.Controller = newController;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Shared instance for the MainInfo flag when the pool is empty.
    /// </summary>
    static readonly MainInfoComponent mainInfoComponent = new MainInfoComponent();

    /// <summary>
    /// Flag property: true means the MainInfo component is present; repeated sets of the same value
    /// are ignored.
    /// </summary>
    public bool isMainInfo {
        get { return HasComponent(GameComponentsLookup.MainInfo); }
        set {
            if (value != isMainInfo) {
                var index = GameComponentsLookup.MainInfo;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : mainInfoComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds the OriginVetices array; no has-check is declared here, so the caller must know it was
    /// added.
    /// </summary>
    public MainShapeComponent mainShape { get { return (MainShapeComponent)GetComponent(GameComponentsLookup.MainShape); } }

    /// <summary>
    /// Add semantics: attaching the array a second time throws, so later updates go through
    /// ReplaceMainShape.
    /// </summary>
    public void AddMainShape(ShapePoint[] newOriginVetices) {
        var index = GameComponentsLookup.MainShape;
        var component = CreateComponent<MainShapeComponent>(index);
        component.OriginVetices = newOriginVetices;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not the component is present, and each call swaps in the passed array and
    /// announces the change.
    /// </summary>
    public void ReplaceMainShape(ShapePoint[] newOriginVetices) {
        var index = GameComponentsLookup.MainShape;
        var component = CreateComponent<MainShapeComponent>(index);
        component.OriginVetices = newOriginVetices;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Wraps an ObstacleInfo; check hasObstacleInfo before reading.
    /// </summary>
    public ObstacleInfoComponent obstacleInfo { get { return (ObstacleInfoComponent)GetComponent(GameComponentsLookup.ObstacleInfo); } }
    public bool hasObstacleInfo { get { return HasComponent(GameComponentsLookup.ObstacleInfo); } }

    /// <summary>
    /// Can be called once per entity; a second call throws because the component is already
    /// present.
    /// </summary>
    public void AddObstacleInfo(ObstacleInfo newInfo) {
        var index = GameComponentsLookup.ObstacleInfo;
        var component = CreateComponent<ObstacleInfoComponent>(index);
        component.Info = newInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Speed, rotation value and path type are stored together; check hasPathInfo before reading.
    /// </summary>
    public PathInfoComponent pathInfo { get { return (PathInfoComponent)GetComponent(GameComponentsLookup.PathInfo); } }
    public bool hasPathInfo { get { return HasComponent(GameComponentsLookup.PathInfo); } }

    /// <summary>
    /// Add semantics: the path settings are fixed once attached, with no Replace declared here.
    /// </summary>
    public void AddPathInfo(float newSpeed, float newRotateValue, PathType newType) {
        var index = GameComponentsLookup.PathInfo;
        var component = CreateComponent<PathInfoComponent>(index);
        component.Speed = newSpeed;
        component.RotateValue = newRotateValue;
        component.Type = newType;
        AddComponent(index, component);
    }

    /// <summary>
    /// Carries the movement path, the index of the current target point and a status; check
    /// hasPathMove before reading.
    /// </summary>
    public PathMoveComponent pathMove { get { return (PathMoveComponent)GetComponent(GameComponentsLookup.PathMove); } }
    public bool hasPathMove { get { return HasComponent(GameComponentsLookup.PathMove); } }

    /// <summary>
    /// The index is stored as given; nothing here checks that it lies within the path list or that
    /// the list is non-empty.
    /// </summary>
    public void AddPathMove(float newSpeed, List<Vector2> newPath, int newCurrTargetPathIndex, MoveFromToStatus newStatus) {
        var index = GameComponentsLookup.PathMove;
        var component = CreateComponent<PathMoveComponent>(index);
        component.Speed = newSpeed;
        component.Path = newPath;
        component.CurrTargetPathIndex = newCurrTargetPathIndex;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Throws when no PathMove component is present; call it after hasPathMove is true.
    /// </summary>
    public void RemovePathMove() {
        RemoveComponent(GameComponentsLookup.PathMove);
    }

    /// <summary>
    /// Position is a Vector2; check hasPosition before reading.
    /// </summary>
    public PositionComponent position { get { return (PositionComponent)GetComponent(GameComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(GameComponentsLookup.Position); } }

    /// <summary>
    /// Throws on an entity that already has a position; use ReplacePosition for moves after the
    /// first placement.
    /// </summary>
    public void AddPosition(Vector2 newPosition) {
        var index = GameComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the component on first use and overwrites it afterwards; each call raises the replaced
    /// notification that position watchers react to.
    /// </summary>
    public void ReplacePosition(Vector2 newPosition) {
        var index = GameComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Item id and radius stored together; check hasRewardInfo before reading.
    /// </summary>
    public RewardInfoComponent rewardInfo { get { return (RewardInfoComponent)GetComponent(GameComponentsLookup.RewardInfo); } }
    public bool hasRewardInfo { get { return HasComponent(GameComponentsLookup.RewardInfo); } }

    /// <summary>
    /// A second call on one entity throws; no Replace is declared for RewardInfo here.
    /// </summary>
    public void AddRewardInfo(int newItemID, float newRadius) {
        var index = GameComponentsLookup.RewardInfo;
        var component = CreateComponent<RewardInfoComponent>(index);
        component.ItemID = newItemID;
        component.Radius = newRadius;
        AddComponent(index, component);
    }

    /// <summary>
    /// Only read access and a has-check are declared for this listener component here.
    /// </summary>
    public RewardInfoListenerComponent rewardInfoListener { get { return (RewardInfoListenerComponent)GetComponent(GameComponentsLookup.RewardInfoListener); } }
    public bool hasRewardInfoListener { get { return HasComponent(GameComponentsLookup.RewardInfoListener); } }

    /// <summary>
    /// Holds a value of the nested RewardStatusComponent.RewardStatus type; no has-check is
    /// declared here.
    /// </summary>
    public RewardStatusComponent rewardStatus { get { return (RewardStatusComponent)GetComponent(GameComponentsLookup.RewardStatus); } }

    /// <summary>
    /// Throws if the status is already attached; later status changes go through
    /// ReplaceRewardStatus.
    /// </summary>
    public void AddRewardStatus(RewardStatusComponent.RewardStatus newStatus) {
        var index = GameComponentsLookup.RewardStatus;
        var component = CreateComponent<RewardStatusComponent>(index);
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works on entities with or without the status; each call swaps in the new status and
    /// announces the change.
    /// </summary>
    public void ReplaceRewardStatus(RewardStatusComponent.RewardStatus newStatus) {
        var index = GameComponentsLookup.RewardStatus;
        var component = CreateComponent<RewardStatusComponent>(index);
        component.Status = newStatus;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// A single float value; check hasRotate before reading.
    /// </summary>
    public RotateComponent rotate { get { return (RotateComponent)GetComponent(GameComponentsLookup.Rotate); } }
    public bool hasRotate { get { return HasComponent(GameComponentsLookup.Rotate); } }

    /// <summary>
    /// First assignment of the rotation; calling it again on the same entity throws.
    /// </summary>
    public void AddRotate(float newValue) {
        var index = GameComponentsLookup.Rotate;
        var component = CreateComponent<RotateComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites the rotation; every call, even with an unchanged value, makes a new
    /// component and raises a replaced notification.
    /// </summary>
    public void ReplaceRotate(float newValue) {
        var index = GameComponentsLookup.Rotate;
        var component = CreateComponent<RotateComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Callbacks for Rotate changes, held as a list in their own component.
    /// </summary>
    public RotateListenerComponent rotateListener { get { return (RotateListenerComponent)GetComponent(GameComponentsLookup.RotateListener); } }
    public bool hasRotateListener { get { return HasComponent(GameComponentsLookup.RotateListener); } }

    public void ReplaceRotateListener(List<IRotateListener> newValue) {
        var index = GameComponentsLookup.RotateListener;
        var component = CreateComponent<RotateListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveRotateListener() {
        RemoveComponent(GameComponentsLookup.RotateListener);
    }

    /// <summary>
    /// Appends the listener, creating the list on first use, then replaces the component so the
    /// registration is announced.
    /// </summary>
    public void AddRotateListener(IRotateListener value) {
        var listeners = hasRotateListener
            ? rotateListener.value
            : new List<IRotateListener>();
        listeners.Add(value);
        ReplaceRotateListener(listeners);
    }

    /// <summary>
    /// The rotate-listener component must exist or the getter throws; the last removal drops the
    /// component unless the flag is false.
    /// </summary>
    public void RemoveRotateListener(IRotateListener value, bool removeComponentWhenEmpty = true) {
        var listeners = rotateListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveRotateListener();
        } else {
            ReplaceRotateListener(listeners);
        }
    }


    /// <summary>
    /// Text, colour, a Vector2 position and a Vector3 offset are set together; a second call on the
    /// same entity throws because AddComponent rejects duplicates.
    /// </summary>
    public void AddScoreInfo(string newText, Color newColor, Vector2 newPosition, Vector3 newOffset) {
        var index = GameComponentsLookup.ScoreInfo;
        var component = CreateComponent<ScoreInfoComponent>(index);
        component.Text = newText;
        component.Color = newColor;
        component.Position = newPosition;
        component.Offset = newOffset;
        AddComponent(index, component);
    }

    /// <summary>
    /// Holds six float settings; no has-check is declared here.
    /// </summary>
    public SettingsComponent settings { get { return (SettingsComponent)GetComponent(GameComponentsLookup.Settings); } }

    /// <summary>
    /// All six values are stored as passed; nothing here checks ranges or signs.
    /// </summary>
    public void AddSettings(float newUpperHeight, float newUpperInset, float newBevelHeight, float newBevelInset, float newBaseHeight, float newCornerBevel) {
        var index = GameComponentsLookup.Settings;
        var component = CreateComponent<SettingsComponent>(index);
        component.UpperHeight = newUpperHeight;
        component.UpperInset = newUpperInset;
        component.BevelHeight = newBevelHeight;
        component.BevelInset = newBevelInset;
        component.BaseHeight = newBaseHeight;
        component.CornerBevel = newCornerBevel;
        AddComponent(index, component);
    }

    /// <summary>
    /// Timing and status values for ShapeHurt; no has-check is declared here.
    /// </summary>
    public ShapeHurtComponent shapeHurt { get { return (ShapeHurtComponent)GetComponent(GameComponentsLookup.ShapeHurt); } }

    /// <summary>
    /// Add semantics: the timing is fixed once attached, since no Replace is declared for ShapeHurt
    /// here.
    /// </summary>
    public void AddShapeHurt(float newStartTime, float newDuration, float newIntervalTime, ObstacleStatus newStatus) {
        var index = GameComponentsLookup.ShapeHurt;
        var component = CreateComponent<ShapeHurtComponent>(index);
        component.StartTime = newStartTime;
        component.Duration = newDuration;
        component.IntervalTime = newIntervalTime;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Holds two shape arrays with an origin area and a current area; no has-check is declared
    /// here.
    /// </summary>
    public ShapeInfoComponent shapeInfo { get { return (ShapeInfoComponent)GetComponent(GameComponentsLookup.ShapeInfo); } }

    /// <summary>
    /// The two areas are stored as passed and not derived from the arrays here, so they must be
    /// computed by the caller.
    /// </summary>
    public void AddShapeInfo(ShapePoint[] newShapes, ShapePoint[] newOtherShapes, float newOriginArea, float newArea) {
        var index = GameComponentsLookup.ShapeInfo;
        var component = CreateComponent<ShapeInfoComponent>(index);
        component.shapes = newShapes;
        component.otherShapes = newOtherShapes;
        component.originArea = newOriginArea;
        component.area = newArea;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites all four shape values together, so readers never see arrays from one call
    /// with areas from another.
    /// </summary>
    public void ReplaceShapeInfo(ShapePoint[] newShapes, ShapePoint[] newOtherShapes, float newOriginArea, float newArea) {
        var index = GameComponentsLookup.ShapeInfo;
        var component = CreateComponent<ShapeInfoComponent>(index);
        component.shapes = newShapes;
        component.otherShapes = newOtherShapes;
        component.originArea = newOriginArea;
        component.area = newArea;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Status plus the time of the first intersection; no has-check is declared here.
    /// </summary>
    public SlashInfoComponent slashInfo { get { return (SlashInfoComponent)GetComponent(GameComponentsLookup.SlashInfo); } }

    /// <summary>
    /// Throws when the component already exists; use ReplaceSlashInfo to move the status along.
    /// </summary>
    public void AddSlashInfo(SlashStatus newStatus, float newFirstIntersectionTime) {
        var index = GameComponentsLookup.SlashInfo;
        var component = CreateComponent<SlashInfoComponent>(index);
        component.Status = newStatus;
        component.FirstIntersectionTime = newFirstIntersectionTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the component if missing, otherwise swaps it, raising a replaced notification each time
    /// the status or time changes.
    /// </summary>
    public void ReplaceSlashInfo(SlashStatus newStatus, float newFirstIntersectionTime) {
        var index = GameComponentsLookup.SlashInfo;
        var component = CreateComponent<SlashInfoComponent>(index);
        component.Status = newStatus;
        component.FirstIntersectionTime = newFirstIntersectionTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Shared instance for the Teardown flag when the pool is empty.
    /// </summary>
    static readonly TeardownComponent teardownComponent = new TeardownComponent();

    /// <summary>
    /// Setting true adds the Teardown flag and false removes it; teardown listeners stored above
    /// are a separate component.
    /// </summary>
    public bool isTeardown {
        get { return HasComponent(GameComponentsLookup.Teardown); }
        set {
            if (value != isTeardown) {
                var index = GameComponentsLookup.Teardown;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : teardownComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Shared instance for the ToBamboo flag when the pool is empty.
    /// </summary>
    static readonly ToBambooComponent toBambooComponent = new ToBambooComponent();

    /// <summary>
    /// Flag property guarded like the others, so repeated sets of the same value neither throw nor
    /// notify.
    /// </summary>
    public bool isToBamboo {
        get { return HasComponent(GameComponentsLookup.ToBamboo); }
        set {
            if (value != isToBamboo) {
                var index = GameComponentsLookup.ToBamboo;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : toBambooComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Level id, current index and the list of steps; no has-check is declared here.
    /// </summary>
    public TutorialComponent tutorial { get { return (TutorialComponent)GetComponent(GameComponentsLookup.Tutorial); } }

    /// <summary>
    /// Nothing here checks that the index lies inside the passed list; a second call throws.
    /// </summary>
    public void AddTutorial(int newLevelID, int newTutorialIndex, List<TutorialInfo> newTutorialLists) {
        var index = GameComponentsLookup.Tutorial;
        var component = CreateComponent<TutorialComponent>(index);
        component.LevelID = newLevelID;
        component.TutorialIndex = newTutorialIndex;
        component.TutorialLists = newTutorialLists;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites all three tutorial values; example: advancing from index 0 to 1 means
    /// calling this with the same level and list and the new index.
    /// </summary>
    public void ReplaceTutorial(int newLevelID, int newTutorialIndex, List<TutorialInfo> newTutorialLists) {
        var index = GameComponentsLookup.Tutorial;
        var component = CreateComponent<TutorialComponent>(index);
        component.LevelID = newLevelID;
        component.TutorialIndex = newTutorialIndex;
        component.TutorialLists = newTutorialLists;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Holds a string-to-string dictionary of parameters; check hasTutorialNext before reading.
    /// </summary>
    public TutorialNextComponent tutorialNext { get { return (TutorialNextComponent)GetComponent(GameComponentsLookup.TutorialNext); } }
    public bool hasTutorialNext { get { return HasComponent(GameComponentsLookup.TutorialNext); } }

    /// <summary>
    /// Add semantics: a second call on the same entity throws, so the component must be removed
    /// before the next use.
    /// </summary>
    public void AddTutorialNext(System.Collections.Generic.Dictionary<string, string> newParam) {
        var index = GameComponentsLookup.TutorialNext;
        var component = CreateComponent<TutorialNextComponent>(index);
        component.Param = newParam;
        AddComponent(index, component);
    }

    /// <summary>
    /// Wraps one TutorialInfo; check hasTutorialStep before reading.
    /// </summary>
    public TutorialStepComponent tutorialStep { get { return (TutorialStepComponent)GetComponent(GameComponentsLookup.TutorialStep); } }
    public bool hasTutorialStep { get { return HasComponent(GameComponentsLookup.TutorialStep); } }

    /// <summary>
    /// Throws if a step is already attached to the entity.
    /// </summary>
    public void AddTutorialStep(TutorialInfo newInfo) {
        var index = GameComponentsLookup.TutorialStep;
        var component = CreateComponent<TutorialStepComponent>(index);
        component.Info = newInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Velocity is a Vector2; check hasVelocity before reading.
    /// </summary>
    public VelocityComponent velocity { get { return (VelocityComponent)GetComponent(GameComponentsLookup.Velocity); } }
    public bool hasVelocity { get { return HasComponent(GameComponentsLookup.Velocity); } }

    /// <summary>
    /// First assignment only; later changes go through ReplaceVelocity.
    /// </summary>
    public void AddVelocity(Vector2 newValue) {
        var index = GameComponentsLookup.Velocity;
        var component = CreateComponent<VelocityComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites the velocity, each call making a new component and raising a replaced
    /// notification.
    /// </summary>
    public void ReplaceVelocity(Vector2 newValue) {
        var index = GameComponentsLookup.Velocity;
        var component = CreateComponent<VelocityComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Callbacks for Velocity changes, held as a list in their own component.
    /// </summary>
    public VelocityListenerComponent velocityListener { get { return (VelocityListenerComponent)GetComponent(GameComponentsLookup.VelocityListener); } }
    public bool hasVelocityListener { get { return HasComponent(GameComponentsLookup.VelocityListener); } }

    public void ReplaceVelocityListener(List<IVelocityListener> newValue) {
        var index = GameComponentsLookup.VelocityListener;
        var component = CreateComponent<VelocityListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveVelocityListener() {
        RemoveComponent(GameComponentsLookup.VelocityListener);
    }

    /// <summary>
    /// Appends to the existing list or starts one, then replaces the component so the change is
    /// announced.
    /// </summary>
    public void AddVelocityListener(IVelocityListener value) {
        var listeners = hasVelocityListener
            ? velocityListener.value
            : new List<IVelocityListener>();
        listeners.Add(value);
        ReplaceVelocityListener(listeners);
    }

    /// <summary>
    /// Requires the component to exist; removing the last velocity listener removes the component
    /// unless the flag is false.
    /// </summary>
    public void RemoveVelocityListener(IVelocityListener value, bool removeComponentWhenEmpty = true) {
        var listeners = velocityListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveVelocityListener();
        } else {
            ReplaceVelocityListener(listeners);
        }
    }
}

public sealed partial class GameMatcher {

    /// <summary>
    /// Starts null and is filled on the first read of the Asset property; every matcher field below
    /// follows the same pattern.
    /// </summary>
    static IMatcher<GameEntity> _matcherAsset;
    /// <summary>
    /// Returns one cached matcher that accepts entities having the Asset component; repeated reads
    /// return the same instance.
    /// </summary>
    public static IMatcher<GameEntity> Asset { get { return Get(ref _matcherAsset, GameComponentsLookup.Asset); } }
    static IMatcher<GameEntity> _matcherColor;
    public static IMatcher<GameEntity> Color { get { return Get(ref _matcherColor, GameComponentsLookup.Color); } }
    static IMatcher<GameEntity> _matcherCommonSpeedRatio;
    public static IMatcher<GameEntity> CommonSpeedRatio { get { return Get(ref _matcherCommonSpeedRatio, GameComponentsLookup.CommonSpeedRatio); } }
    static IMatcher<GameEntity> _matcherCutInfo;
    public static IMatcher<GameEntity> CutInfo { get { return Get(ref _matcherCutInfo, GameComponentsLookup.CutInfo); } }
    static IMatcher<GameEntity> _matcherDardToBamboo;
    public static IMatcher<GameEntity> DardToBamboo { get { return Get(ref _matcherDardToBamboo, GameComponentsLookup.DardToBamboo); } }
    static IMatcher<GameEntity> _matcherDartColor;
    public static IMatcher<GameEntity> DartColor { get { return Get(ref _matcherDartColor, GameComponentsLookup.DartColor); } }
    static IMatcher<GameEntity> _matcherDartDoom;
    public static IMatcher<GameEntity> DartDoom { get { return Get(ref _matcherDartDoom, GameComponentsLookup.DartDoom); } }
    static IMatcher<GameEntity> _matcherDartDragonChild;
    public static IMatcher<GameEntity> DartDragonChild { get { return Get(ref _matcherDartDragonChild, GameComponentsLookup.DartDragonChild); } }
    static IMatcher<GameEntity> _matcherDartEffect;
    public static IMatcher<GameEntity> DartEffect { get { return Get(ref _matcherDartEffect, GameComponentsLookup.DartEffect); } }
    static IMatcher<GameEntity> _matcherDartFissionChild;
    public static IMatcher<GameEntity> DartFissionChild { get { return Get(ref _matcherDartFissionChild, GameComponentsLookup.DartFissionChild); } }
    static IMatcher<GameEntity> _matcherDartFission;
    public static IMatcher<GameEntity> DartFission { get { return Get(ref _matcherDartFission, GameComponentsLookup.DartFission); } }
    static IMatcher<GameEntity> _matcherDartFissionRecovery;
    public static IMatcher<GameEntity> DartFissionRecovery { get { return Get(ref _matcherDartFissionRecovery, GameComponentsLookup.DartFissionRecovery); } }
    static IMatcher<GameEntity> _matcherDartFrozen;
    public static IMatcher<GameEntity> DartFrozen { get { return Get(ref _matcherDartFrozen, GameComponentsLookup.DartFrozen); } }
    static IMatcher<GameEntity> _matcherDartInfo;
    public static IMatcher<GameEntity> DartInfo { get { return Get(ref _matcherDartInfo, GameComponentsLookup.DartInfo); } }
    static IMatcher<GameEntity> _matcherDartMove;
    public static IMatcher<GameEntity> DartMove { get { return Get(ref _matcherDartMove, GameComponentsLookup.DartMove); } }
    static IMatcher<GameEntity> _matcherDestroyed;
    public static IMatcher<GameEntity> Destroyed { get { return Get(ref _matcherDestroyed, GameComponentsLookup.Destroyed); } }
    static IMatcher<GameEntity> _matcherDestroyFrame;
    public static IMatcher<GameEntity> DestroyFrame { get { return Get(ref _matcherDestroyFrame, GameComponentsLookup.DestroyFrame); } }
    static IMatcher<GameEntity> _matcherEffectStatus;
    public static IMatcher<GameEntity> EffectStatus { get { return Get(ref _matcherEffectStatus, GameComponentsLookup.EffectStatus); } }
    static IMatcher<GameEntity> _matcherElectric;
    public static IMatcher<GameEntity> Electric { get { return Get(ref _matcherElectric, GameComponentsLookup.Electric); } }
    static IMatcher<GameEntity> _matcherFaceInfo;
    /// <summary>
    /// FaceInfo has a matcher even though GameEntity only exposes a getter for it here, so groups
    /// can still select entities carrying it.
    /// </summary>
    public static IMatcher<GameEntity> FaceInfo { get { return Get(ref _matcherFaceInfo, GameComponentsLookup.FaceInfo); } }
    static IMatcher<GameEntity> _matcherID;
    public static IMatcher<GameEntity> ID { get { return Get(ref _matcherID, GameComponentsLookup.ID); } }
    static IMatcher<GameEntity> _matcherItemInfo;
    public static IMatcher<GameEntity> ItemInfo { get { return Get(ref _matcherItemInfo, GameComponentsLookup.ItemInfo); } }
    static IMatcher<GameEntity> _matcherItemPowerBlade;
    public static IMatcher<GameEntity> ItemPowerBlade { get { return Get(ref _matcherItemPowerBlade, GameComponentsLookup.ItemPowerBlade); } }
    static IMatcher<GameEntity> _matcherMainContrller;
    public static IMatcher<GameEntity> MainContrller { get { return Get(ref _matcherMainContrller, GameComponentsLookup.MainContrller); } }
    static IMatcher<GameEntity> _matcherMainInfo;
    public static IMatcher<GameEntity> MainInfo { get { return Get(ref _matcherMainInfo, GameComponentsLookup.MainInfo); } }
    static IMatcher<GameEntity> _matcherMainShape;
    public static IMatcher<GameEntity> MainShape { get { return Get(ref _matcherMainShape, GameComponentsLookup.MainShape); } }
    static IMatcher<GameEntity> _matcherObstacleInfo;
    public static IMatcher<GameEntity> ObstacleInfo { get { return Get(ref _matcherObstacleInfo, GameComponentsLookup.ObstacleInfo); } }
    static IMatcher<GameEntity> _matcherPathInfo;
    public static IMatcher<GameEntity> PathInfo { get { return Get(ref _matcherPathInfo, GameComponentsLookup.PathInfo); } }
    static IMatcher<GameEntity> _matcherPathMove;
    public static IMatcher<GameEntity> PathMove { get { return Get(ref _matcherPathMove, GameComponentsLookup.PathMove); } }
    static IMatcher<GameEntity> _matcherPosition;
    public static IMatcher<GameEntity> Position { get { return Get(ref _matcherPosition, GameComponentsLookup.Position); } }
    static IMatcher<GameEntity> _matcherRewardInfo;
    public static IMatcher<GameEntity> RewardInfo { get { return Get(ref _matcherRewardInfo, GameComponentsLookup.RewardInfo); } }
    static IMatcher<GameEntity> _matcherRewardStatus;
    public static IMatcher<GameEntity> RewardStatus { get { return Get(ref _matcherRewardStatus, GameComponentsLookup.RewardStatus); } }
    static IMatcher<GameEntity> _matcherRotate;
    public static IMatcher<GameEntity> Rotate { get { return Get(ref _matcherRotate, GameComponentsLookup.Rotate); } }
    static IMatcher<GameEntity> _matcherShapeHurt;
    public static IMatcher<GameEntity> ShapeHurt { get { return Get(ref _matcherShapeHurt, GameComponentsLookup.ShapeHurt); } }
    static IMatcher<GameEntity> _matcherShapeInfo;
    public static IMatcher<GameEntity> ShapeInfo { get { return Get(ref _matcherShapeInfo, GameComponentsLookup.ShapeInfo); } }
    static IMatcher<GameEntity> _matcherSlashInfo;
    public static IMatcher<GameEntity> SlashInfo { get { return Get(ref _matcherSlashInfo, GameComponentsLookup.SlashInfo); } }
    static IMatcher<GameEntity> _matcherTeardown;
    public static IMatcher<GameEntity> Teardown { get { return Get(ref _matcherTeardown, GameComponentsLookup.Teardown); } }
    static IMatcher<GameEntity> _matcherToBamboo;
    public static IMatcher<GameEntity> ToBamboo { get { return Get(ref _matcherToBamboo, GameComponentsLookup.ToBamboo); } }
    static IMatcher<GameEntity> _matcherTutorial;
    public static IMatcher<GameEntity> Tutorial { get { return Get(ref _matcherTutorial, GameComponentsLookup.Tutorial); } }
    static IMatcher<GameEntity> _matcherTutorialNext;
    public static IMatcher<GameEntity> TutorialNext { get { return Get(ref _matcherTutorialNext, GameComponentsLookup.TutorialNext); } }
    static IMatcher<GameEntity> _matcherTutorialStep;
    public static IMatcher<GameEntity> TutorialStep { get { return Get(ref _matcherTutorialStep, GameComponentsLookup.TutorialStep); } }
    static IMatcher<GameEntity> _matcherVelocity;
    /// <summary>
    /// Velocity is the last single-component matcher; combine it with others through AllOf.
    /// </summary>
    public static IMatcher<GameEntity> Velocity { get { return Get(ref _matcherVelocity, GameComponentsLookup.Velocity); } }

    /// <summary>
    /// Example: AllOf(GameMatcher.Position, GameMatcher.Velocity) matches only entities that have
    /// both components; the result is the library matcher returned as it is, without the component
    /// names that Get sets.
    /// </summary>
    public static IAllOfMatcher<GameEntity> AllOf(params IMatcher<GameEntity>[] matchers) {
        return Matcher<GameEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds and caches a matcher for one component index; passing the static field by ref lets
    /// the first call store the result where later calls find it.
    /// </summary>
    static IMatcher<GameEntity> Get(ref IMatcher<GameEntity> cache, int index) {
        // Null only before the first read, so the matcher is built once per component and reused
        // afterwards.
        if (cache == null) {
            // The cast to Matcher<GameEntity> is needed to reach componentNames, which the
            // interface returned by AllOf does not expose.
            var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(index);
            // Gives the matcher the names from GameComponentsLookup so that printing it shows
            // component names rather than bare indices.
            matcher.componentNames = GameComponentsLookup.componentNames;
            cache = matcher;
        }
        // Returns the cached instance, so two reads of the same property yield the same object.
        return cache;
    }
}
