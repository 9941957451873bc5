using Entitas;

/// <summary>
/// Counts down DestroyFrame on game and render entities once a frame and marks them Destroyed when
/// it runs out. It is an execute system, so the Destroyed events reach the views this frame before
/// DestroyEntitySystem removes the entities at cleanup.
/// </summary>
public class GameCleanSystem : IInitializeSystem, IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly ILogService _logService;
    private IGroup<GameEntity> _gameEntities;
    private IGroup<RenderEntity> _renderEntities;

    public GameCleanSystem(Contexts contexts, ILogService logService)
    {
        _contexts = contexts;
        _logService = logService;
    }

    public void Initialize()
    {
        _gameEntities = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.DestroyFrame).NoneOf(GameMatcher.Destroyed));
        _renderEntities = _contexts.render.GetGroup(RenderMatcher.AllOf(RenderMatcher.DestroyFrame).NoneOf(RenderMatcher.Destroyed));
    }

    public void Execute()
    {
        foreach (GameEntity entity in _gameEntities.GetEntities())
        {
            if (--entity.destroyFrame.Frame <= 0)
            {
                entity.AddDestroyed(DestroyType.NormalDestroy);
            }
        }

        foreach (RenderEntity entity in _renderEntities.GetEntities())
        {
            if (--entity.destroyFrame.Frame <= 0)
            {
                entity.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
    }
}
