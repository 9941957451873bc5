/*
 * While the battle runs, each frame looks up every called-back child's mother through the ID index
 * and steps the child toward her current position, so a moving mother is chased. The group is
 * built in Initialize, which must run before Execute.
 */
using Entitas;
using UnityEngine;

/// <summary>
/// Flies each called-back fission child straight to its mother at the child's FissionSpeed;
/// DartFissionChildDestorySystem removes it when it arrives.
/// </summary>
public class DartFissionRecoverySystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private readonly ITimeService _timeService;
    private IGroup<GameEntity> _children;

    public DartFissionRecoverySystem(GameContext context)
    {
        _context = context;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        _children = _context.GetGroup(GameMatcher.AllOf(GameMatcher.DartFissionRecovery, GameMatcher.DartFissionChild, GameMatcher.Position).NoneOf(GameMatcher.DartFrozen, GameMatcher.Destroyed));
    }

    public void Execute()
    {
        if (!_context.mainContrller.Controller.isRunning())
        {
            return;
        }

        float deltaTime = _timeService.DeltaTime();
        foreach (GameEntity child in _children.GetEntities())
        {
            GameEntity mother = _context.GetEntityWithID(child.dartFissionRecovery.ComponentID);
            // A child whose mother is gone is left to DartFissionChildDestorySystem.
            if (mother == null)
            {
                continue;
            }

            Vector2 motherPosition = mother.position.Position;
            Vector2 position = child.position.Position;
            float speed = child.dartFissionChild.FissionSpeed;
            // When the child already sits on the mother, normalized gives a zero vector, so its
            // velocity drops to zero.
            Vector2 velocity = (motherPosition - position).normalized * speed;
            // Replaced only when it differs, so no Velocity event is raised while the heading
            // stays the same.
            if (velocity != child.velocity.Value)
            {
                child.ReplaceVelocity(velocity);
            }

            // MoveTowards never overshoots: at speed 5 and 0.02 s the step is 0.1 units, or the
            // child lands on the mother if nearer.
            child.ReplacePosition(Vector2.MoveTowards(position, motherPosition, speed * deltaTime));
        }
    }
}
