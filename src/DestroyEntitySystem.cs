using Entitas;

/// <summary>
/// Destroys the game and render entities marked Destroyed. It runs at cleanup, after the event
/// systems have told the views.
/// </summary>
public class DestroyEntitySystem : IInitializeSystem, ICleanupSystem
{
    private readonly Contexts _contexts;
    private IGroup<GameEntity> _gameEntities;
    private IGroup<RenderEntity> _renderEntities;

    public DestroyEntitySystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    public void Initialize()
    {
        _gameEntities = _contexts.game.GetGroup(GameMatcher.Destroyed);
        _renderEntities = _contexts.render.GetGroup(RenderMatcher.Destroyed);
    }

    public void Cleanup()
    {
        foreach (GameEntity entity in _gameEntities.GetEntities())
        {
            entity.Destroy();
        }

        foreach (RenderEntity entity in _renderEntities.GetEntities())
        {
            entity.Destroy();
        }
    }
}
