/*
 * Moves every entity with PathMove and Position back and forth along its list of points: From
 * heads toward higher indices, To toward lower, turning at either end. Unless IgnoreObstruct is
 * set, each entity is first tested as a circle against the main shape's outline, and a hit pushes
 * it out and reverses its direction. Each frame it moves by speed times delta time.
 */
using System.Collections.Generic;
using Entitas;
using iSlash;
using UnityEngine;

public class PathMoveSystem : IInitializeSystem, IExecuteSystem
{
    private GameContext context;
    private GameEntity _main;
    private IGroup<GameEntity> entitys;
    private ITimeService _timeService;

    public PathMoveSystem(GameContext context)
    {
        this.context = context;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        // The main shape entity is fetched once, so it must already exist; GameInitSystem creates
        // it earlier in initialization.
        _main = context.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        entitys = context.GetGroup(GameMatcher.AllOf(GameMatcher.PathMove, GameMatcher.Position));
    }

    public void Execute()
    {
        foreach (GameEntity entitiy in entitys.GetEntities())
        {
            PathMoveComponent pathInfo = entitiy.pathMove;
            PositionComponent position = entitiy.position;
            List<Vector2> path = pathInfo.Path;
            Vector2 nowPosition = position.Position;
            //            路径算错或者需要穿边界要打断
            if (!entitiy.isIgnoreObstruct)
            {
                Vector2 mtv = Vector2.zero;
                float distance = 0.1f;
                float radius = 0.45f;
                if (entitiy.hasDartInfo)
                {
                    radius = entitiy.dartInfo.Radius;
                }
                else if (entitiy.hasElectricPod)
                {
                    radius = entitiy.electricPod.radius;
                }

                SlashMath.CircleSegmentIntersectionVector(_main.shapeInfo.shapes, true,
                    entitiy.position.Position, radius, ref distance, ref mtv);
                if (mtv.x != 0 || mtv.y != 0)
                {
                    if (pathInfo.Status == MoveFromToStatus.From)
                    {
                        // Reversing changes the target index by one, kept inside the list at the
                        // ends of the path.
                        entitiy.pathMove.CurrTargetPathIndex = Mathf.Max(entitiy.pathMove.CurrTargetPathIndex - 1, 0);
                        entitiy.pathMove.Status = MoveFromToStatus.To;
                    }
                    else
                    {
                        entitiy.pathMove.CurrTargetPathIndex = Mathf.Min(entitiy.pathMove.CurrTargetPathIndex + 1, path.Count - 1);
                        entitiy.pathMove.Status = MoveFromToStatus.From;
                    }

                    // The push applies only to the position used for this frame's move; the
                    // arrival checks below still use the stored position.
                    nowPosition -= mtv;
                }
            }

            // pathInfo is the same component object, so a reversal made above is what this branch
            // sees.
            if (pathInfo.Status == MoveFromToStatus.From)
            {
                // Arrival is an equality test, which works because MoveTowards lands exactly on
                // the target once the step covers the remaining distance. At an end the status
                // flips first and the index moves on the next frame: with 3 points, reaching index
                // 2 going From sets To, and the next frame moves the target to 1.
                if (position.Position == path[pathInfo.CurrTargetPathIndex])
                {
                    if (pathInfo.CurrTargetPathIndex == path.Count - 1)
                    {
                        entitiy.pathMove.Status = MoveFromToStatus.To;
                    }
                    else
                    {
                        entitiy.pathMove.CurrTargetPathIndex++;
                    }
                }
            }
            else
            {
                if (position.Position == path[pathInfo.CurrTargetPathIndex])
                {
                    if (pathInfo.CurrTargetPathIndex == 0)
                    {
                        entitiy.pathMove.Status = MoveFromToStatus.From;
                    }
                    else
                    {
                        entitiy.pathMove.CurrTargetPathIndex--;
                    }
                }
            }


            entitiy.ReplacePosition(Vector3.MoveTowards(nowPosition,
                path[pathInfo.CurrTargetPathIndex], pathInfo.Speed * _timeService.DeltaTime()));
        }
    }
}
