/*
 * Each frame, spins every entity with PathInfo by its rotation speed and rebuilds its world shape
 * points from the local vertices, the angle and the position.
 */
using Entitas;
using iSlash;
using UnityEngine;


public class ShapeRotateSystem : IInitializeSystem, IExecuteSystem
{
    private Contexts _contexts;
    private IGroup<GameEntity> _moveEntities;
    private ITimeService _timeService;

    public ShapeRotateSystem(Contexts contexts, ITimeService service)
    {
        _timeService = service;
        _contexts = contexts;
    }

    public void Initialize()
    {
        _moveEntities = _contexts.game.GetGroup(GameMatcher.PathInfo);
    }

    public void Execute()
    {
        foreach (GameEntity obstacle in _moveEntities.GetEntities())
        {
            UpdatePosition(obstacle);
        }
    }

    //更新障碍物的位置
    private void UpdatePosition(GameEntity entity)
    {
        float rotate = entity.rotate.Value;
        if (entity.pathInfo.Type == RotateType.RotateCCW ||
            entity.pathInfo.Type == RotateType.RotateCW)
        {
            // Clockwise subtracts: e.g. RotateValue 90 counter-clockwise with DeltaTime 0.02 adds
            // 1.8 degrees; other types keep the angle but still refresh the points, so a position
            // change still moves the shape.
            rotate += _timeService.DeltaTime() * entity.pathInfo.RotateValue *
                      (entity.pathInfo.Type == RotateType.RotateCW ? -1 : 1);
        }

        for (int i = 0; i < entity.mainShape.OriginVetices.Length; i++)
        {
            entity.shapeInfo.shapes[i] = ShapePoint.Rotate(entity.mainShape.OriginVetices[i], rotate) +
                                         entity.position.Position;
        }

        entity.ReplaceRotate(rotate);
    }
}
