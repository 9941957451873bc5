/*
 * Declares the Game context and a second entity type, GameInfoEntity, whose typed accessors read
 * and write components by the indices in GameInfoComponentsLookup rather than the Game table. Each
 * data component gets a getter, a has-check and Add, Replace and Remove methods. Add and Replace
 * both fill a component obtained from CreateComponent, and they differ only in whether the slot
 * may already be occupied. Each listener component stores a List of callbacks; the single-listener
 * Add and Remove overloads mutate that list and reinstall it through Replace, so the entity
 * reports a component change. Teardown is a flag component toggled through isTeardown.
 */
using Entitas;

public sealed partial class GameContext : Context<GameEntity> {

    /// <summary>
    /// Hands over the Game table's slot count and its name and type arrays together, keeping them
    /// aligned. The 0 is the starting creation index for new entities, and the lambda supplies a
    /// SafeAERC for each entity the context creates.
    /// </summary>
    public GameContext() : base(GameComponentsLookup.TotalComponents, 0, new ContextInfo("Game", GameComponentsLookup.componentNames, GameComponentsLookup.componentTypes), (entity) => new SafeAERC(entity)) {
    }
}

/// <summary>
/// Its slots are numbered by GameInfoComponentsLookup, not by GameComponentsLookup. Asset happens
/// to be 0 in both tables, but Teardown is 11 here and 55 in the Game table, so indices from one
/// table must never be used on the other.
/// </summary>
public sealed class GameInfoEntity : Entity, IAssetEntity, ITeardownEntity, IViewEntity {
    /// <summary>
    /// Shared fallback instance that isTeardown attaches whenever the Teardown pool has nothing to
    /// pop. The same object can therefore end up on several entities at once.
    /// </summary>
    private static readonly TeardownComponent teardownComponent = new TeardownComponent();
    public GameInfoEntity() { }

    /// <summary>
    /// Entitas raises an error when the slot is empty rather than returning a usable value, so
    /// check hasAsset first whenever the asset may be absent.
    /// </summary>
    public AssetComponent asset { get { return (AssetComponent)GetComponent(GameInfoComponentsLookup.Asset); } }
    public bool hasAsset { get { return HasComponent(GameInfoComponentsLookup.Asset); } }

    /// <summary>
    /// CreateComponent may hand back a pooled AssetComponent for this index, so every field is
    /// assigned before attaching it. AddComponent fails if an asset is already present; use
    /// ReplaceAsset in that case.
    /// </summary>
    public void AddAsset(string newAssetName) {
        var componentIndex = GameInfoComponentsLookup.Asset;
        var component = CreateComponent<AssetComponent>(componentIndex);
        component.AssetName = newAssetName;
        AddComponent(componentIndex, component);
    }

    /// <summary>
    /// Works whether or not an asset is present: ReplaceComponent fills an empty slot, or else
    /// swaps in the new component and returns the old one to the pool.
    /// </summary>
    public void ReplaceAsset(string newAssetName) {
        var componentIndex = GameInfoComponentsLookup.Asset;
        var component = CreateComponent<AssetComponent>(componentIndex);
        component.AssetName = newAssetName;
        ReplaceComponent(componentIndex, component);
    }

    /// <summary>
    /// Requires an attached asset. The removed component goes back to this index's pool for a later
    /// CreateComponent.
    /// </summary>
    public void RemoveAsset() {
        RemoveComponent(GameInfoComponentsLookup.Asset);
    }
    /// <summary>
    /// The component's value is the list of callbacks. This accessor has the same empty-slot rule
    /// as asset.
    /// </summary>
    public GameInfoTeardownListenerComponent gameInfoTeardownListener { get { return (GameInfoTeardownListenerComponent)GetComponent(GameInfoComponentsLookup.GameInfoTeardownListener); } }
    public bool hasGameInfoTeardownListener { get { return HasComponent(GameInfoComponentsLookup.GameInfoTeardownListener); } }

    /// <summary>
    /// Stores the given list by reference. The single-listener overloads below later mutate this
    /// same List object in place.
    /// </summary>
    public void AddGameInfoTeardownListener(System.Collections.Generic.List<IGameInfoTeardownListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.GameInfoTeardownListener;
        var component = CreateComponent<GameInfoTeardownListenerComponent>(componentIndex);
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    /// <summary>
    /// Installs the given list whether or not the slot is occupied. The single-listener overloads
    /// rely on this so they need no separate Add path.
    /// </summary>
    public void ReplaceGameInfoTeardownListener(System.Collections.Generic.List<IGameInfoTeardownListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.GameInfoTeardownListener;
        var component = CreateComponent<GameInfoTeardownListenerComponent>(componentIndex);
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveGameInfoTeardownListener() {
        RemoveComponent(GameInfoComponentsLookup.GameInfoTeardownListener);
    }

    /// <summary>
    /// Appends one listener. An existing list is reused, otherwise a new one is made, and Replace
    /// runs in both cases so the slot is filled or refreshed. Example: with listeners [a], adding b
    /// leaves [a, b] in the same List object, installed in a freshly created component. Adding the
    /// same listener twice stores it twice.
    /// </summary>
    public void AddGameInfoTeardownListener(IGameInfoTeardownListener value) {
        var listeners = hasGameInfoTeardownListener
            ? gameInfoTeardownListener.value
            : new System.Collections.Generic.List<IGameInfoTeardownListener>();
        listeners.Add(value);
        ReplaceGameInfoTeardownListener(listeners);
    }

    /// <summary>
    /// Requires the listener component to be present. List.Remove drops only the first matching
    /// entry and changes nothing if the listener is not in the list.
    /// </summary>
    public void RemoveGameInfoTeardownListener(IGameInfoTeardownListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameInfoTeardownListener.value;
        listeners.Remove(value);
        // When the last listener goes and removeComponentWhenEmpty is true, the whole component is
        // removed. Passing false keeps an empty list installed, and it is still reinstalled
        // through Replace.
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameInfoTeardownListener();
        } else {
            ReplaceGameInfoTeardownListener(listeners);
        }
    }
    /// <summary>
    /// Holds a single TipsInfo value and follows the same getter and has-check rules as asset.
    /// </summary>
    public GameTipsComponent gameTips { get { return (GameTipsComponent)GetComponent(GameInfoComponentsLookup.GameTips); } }
    public bool hasGameTips { get { return HasComponent(GameInfoComponentsLookup.GameTips); } }

    /// <summary>
    /// Add fails on an occupied slot; ReplaceGameTips fills or swaps in either case.
    /// </summary>
    public void AddGameTips(TipsInfo newTipInfo) {
        var componentIndex = GameInfoComponentsLookup.GameTips;
        var component = CreateComponent<GameTipsComponent>(componentIndex);
        component.TipInfo = newTipInfo;
        AddComponent(componentIndex, component);
    }

    public void ReplaceGameTips(TipsInfo newTipInfo) {
        var componentIndex = GameInfoComponentsLookup.GameTips;
        var component = CreateComponent<GameTipsComponent>(componentIndex);
        component.TipInfo = newTipInfo;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveGameTips() {
        RemoveComponent(GameInfoComponentsLookup.GameTips);
    }
    /// <summary>
    /// Listener list for GameTips changes, managed exactly like the teardown listeners above.
    /// </summary>
    public GameTipsListenerComponent gameTipsListener { get { return (GameTipsListenerComponent)GetComponent(GameInfoComponentsLookup.GameTipsListener); } }
    public bool hasGameTipsListener { get { return HasComponent(GameInfoComponentsLookup.GameTipsListener); } }

    public void AddGameTipsListener(System.Collections.Generic.List<IGameTipsListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.GameTipsListener;
        var component = CreateComponent<GameTipsListenerComponent>(componentIndex);
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    public void ReplaceGameTipsListener(System.Collections.Generic.List<IGameTipsListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.GameTipsListener;
        var component = CreateComponent<GameTipsListenerComponent>(componentIndex);
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveGameTipsListener() {
        RemoveComponent(GameInfoComponentsLookup.GameTipsListener);
    }

    /// <summary>
    /// Reuses the existing list or starts a new one, appends, then reinstalls it through Replace.
    /// </summary>
    public void AddGameTipsListener(IGameTipsListener value) {
        var listeners = hasGameTipsListener
            ? gameTipsListener.value
            : new System.Collections.Generic.List<IGameTipsListener>();
        listeners.Add(value);
        ReplaceGameTipsListener(listeners);
    }

    /// <summary>
    /// Requires the component to be present. It removes the first match and drops the component
    /// only when the list empties and the flag is true.
    /// </summary>
    public void RemoveGameTipsListener(IGameTipsListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameTipsListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameTipsListener();
        } else {
            ReplaceGameTipsListener(listeners);
        }
    }
    /// <summary>
    /// Carries two values, Add and Count, that are always written together by both Add and Replace.
    /// </summary>
    public ItemShieldComponent itemShield { get { return (ItemShieldComponent)GetComponent(GameInfoComponentsLookup.ItemShield); } }
    public bool hasItemShield { get { return HasComponent(GameInfoComponentsLookup.ItemShield); } }

    /// <summary>
    /// Both fields are set on a possibly pooled instance before it is attached, so no stale value
    /// from an earlier use survives.
    /// </summary>
    public void AddItemShield(bool newAdd, int newCount) {
        var componentIndex = GameInfoComponentsLookup.ItemShield;
        var component = CreateComponent<ItemShieldComponent>(componentIndex);
        component.Add = newAdd;
        component.Count = newCount;
        AddComponent(componentIndex, component);
    }

    public void ReplaceItemShield(bool newAdd, int newCount) {
        var componentIndex = GameInfoComponentsLookup.ItemShield;
        var component = CreateComponent<ItemShieldComponent>(componentIndex);
        component.Add = newAdd;
        component.Count = newCount;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveItemShield() {
        RemoveComponent(GameInfoComponentsLookup.ItemShield);
    }
    /// <summary>
    /// Listener list for ItemShield changes; it uses the same list-by-reference rules as the other
    /// listener slots.
    /// </summary>
    public ItemShieldListenerComponent itemShieldListener { get { return (ItemShieldListenerComponent)GetComponent(GameInfoComponentsLookup.ItemShieldListener); } }
    public bool hasItemShieldListener { get { return HasComponent(GameInfoComponentsLookup.ItemShieldListener); } }

    public void AddItemShieldListener(System.Collections.Generic.List<IItemShieldListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.ItemShieldListener;
        var component = CreateComponent<ItemShieldListenerComponent>(componentIndex);
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    public void ReplaceItemShieldListener(System.Collections.Generic.List<IItemShieldListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.ItemShieldListener;
        var component = CreateComponent<ItemShieldListenerComponent>(componentIndex);
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveItemShieldListener() {
        RemoveComponent(GameInfoComponentsLookup.ItemShieldListener);
    }

    public void AddItemShieldListener(IItemShieldListener value) {
        var listeners = hasItemShieldListener
            ? itemShieldListener.value
            : new System.Collections.Generic.List<IItemShieldListener>();
        listeners.Add(value);
        ReplaceItemShieldListener(listeners);
    }

    /// <summary>
    /// Same removal rules as the other listener overloads: first match only, and the component is
    /// removed only when the list is empty and the flag allows it.
    /// </summary>
    public void RemoveItemShieldListener(IItemShieldListener value, bool removeComponentWhenEmpty = true) {
        var listeners = itemShieldListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveItemShieldListener();
        } else {
            ReplaceItemShieldListener(listeners);
        }
    }
    /// <summary>
    /// Stores one float, OldTimeScale. Nothing in these accessors reads or changes a time scale
    /// itself.
    /// </summary>
    public PauseComponent pause { get { return (PauseComponent)GetComponent(GameInfoComponentsLookup.Pause); } }
    public bool hasPause { get { return HasComponent(GameInfoComponentsLookup.Pause); } }

    /// <summary>
    /// The value is stored exactly as given; there is no range check here.
    /// </summary>
    public void AddPause(float newOldTimeScale) {
        var componentIndex = GameInfoComponentsLookup.Pause;
        var component = CreateComponent<PauseComponent>(componentIndex);
        component.OldTimeScale = newOldTimeScale;
        AddComponent(componentIndex, component);
    }

    public void ReplacePause(float newOldTimeScale) {
        var componentIndex = GameInfoComponentsLookup.Pause;
        var component = CreateComponent<PauseComponent>(componentIndex);
        component.OldTimeScale = newOldTimeScale;
        ReplaceComponent(componentIndex, component);
    }

    public void RemovePause() {
        RemoveComponent(GameInfoComponentsLookup.Pause);
    }
    /// <summary>
    /// Holds CurrentArea and TotalArea as two independent floats.
    /// </summary>
    public SliceInfoComponent sliceInfo { get { return (SliceInfoComponent)GetComponent(GameInfoComponentsLookup.SliceInfo); } }
    public bool hasSliceInfo { get { return HasComponent(GameInfoComponentsLookup.SliceInfo); } }

    /// <summary>
    /// Both areas are stored as given, with no ratio computed and no check made. A zero TotalArea,
    /// or a CurrentArea larger than TotalArea, is accepted unchanged.
    /// </summary>
    public void AddSliceInfo(float newCurrentArea, float newTotalArea) {
        var componentIndex = GameInfoComponentsLookup.SliceInfo;
        var component = CreateComponent<SliceInfoComponent>(componentIndex);
        component.CurrentArea = newCurrentArea;
        component.TotalArea = newTotalArea;
        AddComponent(componentIndex, component);
    }

    public void ReplaceSliceInfo(float newCurrentArea, float newTotalArea) {
        var componentIndex = GameInfoComponentsLookup.SliceInfo;
        var component = CreateComponent<SliceInfoComponent>(componentIndex);
        component.CurrentArea = newCurrentArea;
        component.TotalArea = newTotalArea;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveSliceInfo() {
        RemoveComponent(GameInfoComponentsLookup.SliceInfo);
    }
    /// <summary>
    /// Listener list for SliceInfo changes, handled like the other listener slots.
    /// </summary>
    public SliceInfoListenerComponent sliceInfoListener { get { return (SliceInfoListenerComponent)GetComponent(GameInfoComponentsLookup.SliceInfoListener); } }
    public bool hasSliceInfoListener { get { return HasComponent(GameInfoComponentsLookup.SliceInfoListener); } }

    public void AddSliceInfoListener(System.Collections.Generic.List<ISliceInfoListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.SliceInfoListener;
        var component = CreateComponent<SliceInfoListenerComponent>(componentIndex);
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    public void ReplaceSliceInfoListener(System.Collections.Generic.List<ISliceInfoListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.SliceInfoListener;
        var component = CreateComponent<SliceInfoListenerComponent>(componentIndex);
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveSliceInfoListener() {
        RemoveComponent(GameInfoComponentsLookup.SliceInfoListener);
    }

    public void AddSliceInfoListener(ISliceInfoListener value) {
        var listeners = hasSliceInfoListener
            ? sliceInfoListener.value
            : new System.Collections.Generic.List<ISliceInfoListener>();
        listeners.Add(value);
        ReplaceSliceInfoListener(listeners);
    }

    /// <summary>
    /// Removes the first matching listener. The component goes away only if the list is then empty
    /// and removeComponentWhenEmpty is true.
    /// </summary>
    public void RemoveSliceInfoListener(ISliceInfoListener value, bool removeComponentWhenEmpty = true) {
        var listeners = sliceInfoListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveSliceInfoListener();
        } else {
            ReplaceSliceInfoListener(listeners);
        }
    }
    /// <summary>
    /// Holds one BattleState value.
    /// </summary>
    public StateInfoComponent stateInfo { get { return (StateInfoComponent)GetComponent(GameInfoComponentsLookup.StateInfo); } }
    public bool hasStateInfo { get { return HasComponent(GameInfoComponentsLookup.StateInfo); } }

    /// <summary>
    /// Replace rather than Add is needed whenever a state may already be set, because Add fails on
    /// an occupied slot.
    /// </summary>
    public void AddStateInfo(BattleState newState) {
        var componentIndex = GameInfoComponentsLookup.StateInfo;
        var component = CreateComponent<StateInfoComponent>(componentIndex);
        component.State = newState;
        AddComponent(componentIndex, component);
    }

    public void ReplaceStateInfo(BattleState newState) {
        var componentIndex = GameInfoComponentsLookup.StateInfo;
        var component = CreateComponent<StateInfoComponent>(componentIndex);
        component.State = newState;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveStateInfo() {
        RemoveComponent(GameInfoComponentsLookup.StateInfo);
    }
    /// <summary>
    /// Listener list for StateInfo changes, handled like the other listener slots.
    /// </summary>
    public StateInfoListenerComponent stateInfoListener { get { return (StateInfoListenerComponent)GetComponent(GameInfoComponentsLookup.StateInfoListener); } }
    public bool hasStateInfoListener { get { return HasComponent(GameInfoComponentsLookup.StateInfoListener); } }

    public void AddStateInfoListener(System.Collections.Generic.List<IStateInfoListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.StateInfoListener;
        var component = CreateComponent<StateInfoListenerComponent>(componentIndex);
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    public void ReplaceStateInfoListener(System.Collections.Generic.List<IStateInfoListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.StateInfoListener;
        var component = CreateComponent<StateInfoListenerComponent>(componentIndex);
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveStateInfoListener() {
        RemoveComponent(GameInfoComponentsLookup.StateInfoListener);
    }

    /// <summary>
    /// Reuses or creates the list, appends, then reinstalls it through Replace so the slot is
    /// filled or refreshed.
    /// </summary>
    public void AddStateInfoListener(IStateInfoListener value) {
        var listeners = hasStateInfoListener
            ? stateInfoListener.value
            : new System.Collections.Generic.List<IStateInfoListener>();
        listeners.Add(value);
        ReplaceStateInfoListener(listeners);
    }

    public void RemoveStateInfoListener(IStateInfoListener value, bool removeComponentWhenEmpty = true) {
        var listeners = stateInfoListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveStateInfoListener();
        } else {
            ReplaceStateInfoListener(listeners);
        }
    }
    
    /// <summary>
    /// A flag: the slot carries meaning only by being occupied or empty, so the getter is just a
    /// presence test on index 11.
    /// </summary>
    public bool isTeardown {
        get { return HasComponent(GameInfoComponentsLookup.Teardown); }
        set {
            // Setting the current value again does nothing. This avoids AddComponent on an
            // occupied slot and RemoveComponent on an empty one, both of which Entitas rejects.
            if (value != isTeardown) {
                var componentIndex = GameInfoComponentsLookup.Teardown;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    // Pops a pooled instance when the pool holds one, and otherwise attaches the
                    // shared static instance.
                    var component = (componentPool.Count > 0)
                        ? componentPool.Pop() 
                        : teardownComponent;

                    AddComponent(componentIndex, component);
                } else {
                    // Removal pushes the component into this index's pool, so the next set to true
                    // pops it back instead of using the shared instance.
                    RemoveComponent(componentIndex);
                }
            }
        }
    }
    /// <summary>
    /// Holds Time and Impact, always written together.
    /// </summary>
    public VibrateComponent vibrate { get { return (VibrateComponent)GetComponent(GameInfoComponentsLookup.Vibrate); } }
    public bool hasVibrate { get { return HasComponent(GameInfoComponentsLookup.Vibrate); } }

    /// <summary>
    /// Both fields are assigned on a possibly pooled instance before AddComponent, which fails if
    /// vibrate is already present.
    /// </summary>
    public void AddVibrate(float newTime, Impact newImpact) {
        var componentIndex = GameInfoComponentsLookup.Vibrate;
        var component = CreateComponent<VibrateComponent>(componentIndex);
        component.Time = newTime;
        component.Impact = newImpact;
        AddComponent(componentIndex, component);
    }

    public void ReplaceVibrate(float newTime, Impact newImpact) {
        var componentIndex = GameInfoComponentsLookup.Vibrate;
        var component = CreateComponent<VibrateComponent>(componentIndex);
        component.Time = newTime;
        component.Impact = newImpact;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveVibrate() {
        RemoveComponent(GameInfoComponentsLookup.Vibrate);
    }
    /// <summary>
    /// Listener list for Vibrate changes, handled like the other listener slots.
    /// </summary>
    public VibrateListenerComponent vibrateListener { get { return (VibrateListenerComponent)GetComponent(GameInfoComponentsLookup.VibrateListener); } }
    public bool hasVibrateListener { get { return HasComponent(GameInfoComponentsLookup.VibrateListener); } }

    public void AddVibrateListener(System.Collections.Generic.List<IVibrateListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.VibrateListener;
        var component = CreateComponent<VibrateListenerComponent>(componentIndex);
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    public void ReplaceVibrateListener(System.Collections.Generic.List<IVibrateListener> newValue) {
        var componentIndex = GameInfoComponentsLookup.VibrateListener;
        var component = CreateComponent<VibrateListenerComponent>(componentIndex);
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    public void RemoveVibrateListener() {
        RemoveComponent(GameInfoComponentsLookup.VibrateListener);
    }

    public void AddVibrateListener(IVibrateListener value) {
        var listeners = hasVibrateListener
            ? vibrateListener.value
            : new System.Collections.Generic.List<IVibrateListener>();
        listeners.Add(value);
        ReplaceVibrateListener(listeners);
    }

    /// <summary>
    /// Requires the component to be present. It removes the first match and then either drops the
    /// component or reinstalls the shorter list.
    /// </summary>
    public void RemoveVibrateListener(IVibrateListener value, bool removeComponentWhenEmpty = true) {
        var listeners = vibrateListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveVibrateListener();
        } else {
            ReplaceVibrateListener(listeners);
        }
    }
}

/// <summary>
/// Separate index table for GameInfoEntity, laid out like the Game table. Each constant must match
/// its position in componentNames and componentTypes.
/// </summary>
public sealed class GameInfoComponentsLookup {

    public const int Asset = 0;
    public const int GameInfoTeardownListener = 1;
    public const int GameTips = 2;
    public const int GameTipsListener = 3;
    public const int ItemShield = 4;
    public const int ItemShieldListener = 5;
    public const int Pause = 6;
    public const int SliceInfo = 7;
    public const int SliceInfoListener = 8;
    public const int StateInfo = 9;
    public const int StateInfoListener = 10;
    public const int Teardown = 11;
    public const int Vibrate = 12;
    public const int VibrateListener = 13;

    /// <summary>
    /// Equals the number of constants above (0 through 13 gives 14) and the length of both arrays.
    /// </summary>
    public const int TotalComponents = 14;

    /// <summary>
    /// Entry i names the component at index i, in the same order as the constants.
    /// </summary>
    public static readonly string[] componentNames = {
        "Asset",
        "GameInfoTeardownListener",
        "GameTips",
        "GameTipsListener",
        "ItemShield",
        "ItemShieldListener",
        "Pause",
        "SliceInfo",
        "SliceInfoListener",
        "StateInfo",
        "StateInfoListener",
        "Teardown",
        "Vibrate",
        "VibrateListener"
    };

    /// <summary>
    /// Entry i is the class stored at index i; it must stay in step with the names and constants.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(AssetComponent),
        typeof(GameInfoTeardownListenerComponent),
        typeof(GameTipsComponent),
        typeof(GameTipsListenerComponent),
        typeof(ItemShieldComponent),
        typeof(ItemShieldListenerComponent),
        typeof(PauseComponent),
        typeof(SliceInfoComponent),
        typeof(SliceInfoListenerComponent),
        typeof(StateInfoComponent),
        typeof(StateInfoListenerComponent),
        typeof(TeardownComponent),
        typeof(VibrateComponent),
        typeof(VibrateListenerComponent)
    };
}
