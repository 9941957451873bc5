using System.Collections.Generic;

/// <summary>
/// The four contexts of the battle. sharedInstance is made on first use; Reset destroys every
/// entity of every context.
/// </summary>
public partial class Contexts : IContexts {

    public static Contexts sharedInstance {
        get {
            if (_sharedInstance == null) {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        set { _sharedInstance = value; }
    }

    static Contexts _sharedInstance;

    public GameContext game { get; set; }
    public GameInfoContext gameInfo { get; set; }
    public InputContext input { get; set; }
    public RenderContext render { get; set; }

    public IContext[] allContexts { get { return new IContext [] { game, gameInfo, input, render }; } }

    public Contexts() {
        game = new GameContext();
        gameInfo = new GameInfoContext();
        input = new InputContext();
        render = new RenderContext();

        InitializeEntityIndices();
    }

    public void Reset() {
        var contexts = allContexts;
        for (int i = 0; i < contexts.Length; i++) {
            contexts[i].Reset();
        }
    }
}

public partial class Contexts {

    public const string ID = "ID";
    public const string ItemInfo = "ItemInfo";

    public void InitializeEntityIndices() {
        game.AddEntityIndex(new PrimaryEntityIndex<GameEntity, int>(
            ID,
            game.GetGroup(GameMatcher.ID),
            (e, c) => ((IDComponent)c).ID));

        game.AddEntityIndex(new EntityIndex<GameEntity, string>(
            ItemInfo,
            game.GetGroup(GameMatcher.ItemInfo),
            (e, c) => ((ItemInfoComponent)c).ID));
    }
}

public static class ContextsExtensions {

    /// <summary>
    /// Null when no entity has this ID.
    /// </summary>
    public static GameEntity GetEntityWithID(this GameContext context, int ID) {
        return ((PrimaryEntityIndex<GameEntity, int>)context.GetEntityIndex(Contexts.ID)).GetEntity(ID);
    }

    /// <summary>
    /// Every entity whose ItemInfo has this ID; empty when there is none.
    /// </summary>
    public static HashSet<GameEntity> GetEntitiesWithItemInfo(this GameContext context, string ID) {
        return ((EntityIndex<GameEntity, string>)context.GetEntityIndex(Contexts.ItemInfo)).GetEntities(ID);
    }
}
