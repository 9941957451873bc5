using System.Linq;
using Entitas;
using UnityEngine;

/// <summary>
/// Drags each dragon child after its mother as on a rope of length Distance: once she is farther
/// away, the child is pulled to Distance behind her, heading for her; nearer, it waits. A child
/// whose mother is gone goes on as a free dart.
/// </summary>
public class DartDragonSystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private IGroup<GameEntity> _children;

    public DartDragonSystem(GameContext context)
    {
        _context = context;
    }

    public void Initialize()
    {
        _children = _context.GetGroup(GameMatcher.AllOf(GameMatcher.DartDragonChild, GameMatcher.DartInfo, GameMatcher.Position).NoneOf(GameMatcher.DartFrozen, GameMatcher.Destroyed));
    }

    public void Execute()
    {
        if (!_context.mainContrller.Controller.isRunning())
        {
            return;
        }

        // Children nearer the head go first, so each follows where its mother is this frame.
        foreach (GameEntity child in _children.GetEntities().OrderBy(entity => entity.dartInfo.Hierarchy))
        {
            GameEntity mother = _context.GetEntityWithID(child.dartDragonChild.MotherComponentID);
            if (mother == null || mother.hasDestroyed)
            {
                child.RemoveDartDragonChild();
                continue;
            }

            Vector2 toMother = mother.position.Position - child.position.Position;
            float distance = child.dartDragonChild.Distance;
            if (toMother.sqrMagnitude <= distance * distance)
            {
                continue;
            }

            Vector2 direction = toMother.normalized;
            child.ReplacePosition(mother.position.Position - direction * distance);
            Vector2 velocity = direction * child.dartInfo.Speed;
            if (velocity != child.velocity.Value)
            {
                child.ReplaceVelocity(velocity);
            }
        }
    }
}
