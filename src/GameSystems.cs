/*
 * Assembles the battle's systems in run order: GameInitSystem builds the level, LoadAssetSystem
 * loads views for entities given an Asset, then the gameplay, movement, slash, item, destroy and
 * tutorial systems follow, and the generated event systems come last. An Entitas Feature
 * initializes and executes its children in the order they are added.
 */
using Entitas;

public sealed class GameSystems : Feature
{

    public GameSystems(Contexts contexts ,BaseController controller)
    {
        // Initialization (only called once)
        Add(new GameInitSystem(contexts, controller) );
        Add(new LoadAssetSystem(contexts,Services.Singleton.ResourceService));
        // Game logic
        Add(new DartSystems(contexts));
        Add(new ObstacleSystems(contexts));
        // Movement
        Add(new ShapeRotateSystem(contexts, Services.Singleton.TimeService));
        // Slash
        Add(new CheckSlashInfoSystem(contexts));
        Add(new CheckIntersectionSystem(contexts,Services.Singleton.InputService,Services.Singleton.SoundService, Services.Singleton.TimeService));
        
        //Item
        Add(new ItemHandleSystem
        (contexts,
            Services.Singleton.LevelDataService,
            Services.Singleton.RandomService,
            Services.Singleton.TimeService,
            Services.Singleton.LogService, 
            Services.Singleton.SoundService ,
            Services.Singleton.GameService));
        Add(new DartFissionChildDestorySystem(contexts.game));
        Add(new PathMoveSystem(contexts.game));
        // CollectDestroySystem and ItemHandleSystem mark entities Destroyed before
        // DestroyEntitySystem runs in the same tick, and TutorialDelaySystem reacts to those
        // markers.
        Add(new CollectDestroySystem(contexts.game));

        Add(new GameCleanSystem(contexts,Services.Singleton.LogService));
        Add(new DestroyEntitySystem(contexts));
        Add(new TutorialNextSystem(contexts.game));
        Add(new TutorialDelaySystem(contexts.game));

        Add(new GameEventSystems(contexts));
	    Add(new RenderEventSystems(contexts) );
        Add(new InputEventSystems(contexts));
        Add(new GameInfoEventSystems(contexts));
    }
}
