/*
 * Each frame, marks matching fission children Destroyed (NormalDestroy) for DestroyEntitySystem to
 * remove at cleanup, finding each mother through the ID index. Nothing checks whether the battle
 * is running, and frozen children are not excluded, so this runs while paused too.
 */
using Entitas;

/// <summary>
/// Removes fission children whose mother is gone or destroyed, and called-back children that have
/// reached their mother (their centre within her radius).
/// </summary>
public class DartFissionChildDestorySystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private IGroup<GameEntity> _children;

    public DartFissionChildDestorySystem(GameContext context)
    {
        _context = context;
    }

    public void Initialize()
    {
        _children = _context.GetGroup(GameMatcher.AllOf(GameMatcher.DartFissionChild, GameMatcher.Position).NoneOf(GameMatcher.Destroyed));
    }

    public void Execute()
    {
        // GetEntities gives an array, so a child marked Destroyed, and so dropped from the group,
        // does not disturb this loop.
        foreach (GameEntity child in _children.GetEntities())
        {
            GameEntity mother = _context.GetEntityWithID(child.dartFissionChild.MotherComponentID);
            if (mother == null || mother.hasDestroyed)
            {
                child.AddDestroyed(DestroyType.NormalDestroy);
            }
            else if (child.hasDartFissionRecovery)
            {
                float radius = mother.dartInfo.Radius;
                // Squared lengths avoid a square root: with radius 0.5, the child goes once its
                // squared distance is at most 0.25.
                if ((mother.position.Position - child.position.Position).sqrMagnitude <= radius * radius)
                {
                    child.AddDestroyed(DestroyType.NormalDestroy);
                }
            }
        }
    }
}
