using Entitas;
using iSlash;
using UnityEngine;

/// <summary>
/// Moves the free darts by their velocity and bounces them off the main shape's edges and, unless
/// they ignore obstacles, off the obstacles. Frozen darts, dragon children (DartDragonSystem) and
/// called-back fission children (DartFissionRecoverySystem) are not moved here.
/// </summary>
public class DartMoveSystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private readonly ITimeService _timeService;
    private IGroup<GameEntity> _darts;
    private IGroup<GameEntity> _obstacles;

    public DartMoveSystem(GameContext context)
    {
        _context = context;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        _darts = _context.GetGroup(GameMatcher.AllOf(GameMatcher.DartMove, GameMatcher.DartInfo, GameMatcher.Velocity, GameMatcher.Position)
            .NoneOf(GameMatcher.DartFrozen, GameMatcher.DartDragonChild, GameMatcher.DartFissionRecovery, GameMatcher.Destroyed));
        _obstacles = _context.GetGroup(GameMatcher.AllOf(GameMatcher.ObstacleInfo, GameMatcher.ShapeInfo).NoneOf(GameMatcher.Destroyed));
    }

    public void Execute()
    {
        if (!_context.mainContrller.Controller.isRunning())
        {
            return;
        }

        // Fetched each frame, as CheckIntersectionSystem does, since the main shape entity can be
        // replaced between frames.
        GameEntity main = _context.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        float deltaTime = _timeService.DeltaTime();
        foreach (GameEntity dart in _darts.GetEntities())
        {
            Vector2 velocity = dart.velocity.Value;
            Vector2 position = dart.position.Position + velocity * deltaTime;
            float radius = dart.dartInfo.Radius;
            bool bounced = Bounce(main.shapeInfo.shapes, radius, ref position, ref velocity);
            if (!dart.isDartIgnoreObstacle)
            {
                foreach (GameEntity obstacle in _obstacles.GetEntities())
                {
                    bounced |= Bounce(obstacle.shapeInfo.shapes, radius, ref position, ref velocity);
                }
            }

            // Replaced only on a bounce: DartView turns the dart on each Velocity event.
            if (bounced)
            {
                dart.ReplaceVelocity(velocity);
            }

            dart.ReplacePosition(position);
        }
    }

    /// <summary>
    /// Pushes the circle off the edge it overlaps most and, if it is moving into that edge, mirrors
    /// its velocity on it.
    /// </summary>
    private static bool Bounce(ShapePoint[] shape, float radius, ref Vector2 position, ref Vector2 velocity)
    {
        float distance = 0f;
        Vector2 mtv = Vector2.zero;
        if (!SlashMath.CircleSegmentIntersectionVector(shape, true, position, radius, ref distance, ref mtv))
        {
            return false;
        }

        position -= mtv;
        // mtv points from the centre towards the edge.
        Vector2 normal = mtv.normalized;
        float into = Vector2.Dot(velocity, normal);
        if (into <= 0f)
        {
            return false;
        }

        velocity -= 2f * into * normal;
        return true;
    }
}
