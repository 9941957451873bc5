/*
 * Turns each entity with both shape and face info into a score label, "SAD!" or "Smile!" by face
 * type, using its color and position and an offset of (0, 150, 0), then marks the entity
 * Destroyed.
 */
using Entitas;
using UnityEngine;

public class CollectDestroySystem : IInitializeSystem, IExecuteSystem
{
    private GameContext context;
    private GameEntity lineMeshEntity;
    private IGroup<GameEntity> entitys;
    private GameEntity rendEntity;

    public CollectDestroySystem(GameContext context)
    {
        this.context = context;
    }

    public void Initialize()
    {
        entitys = context.GetGroup(GameMatcher.AllOf(GameMatcher.ShapeInfo, GameMatcher.FaceInfo));
    }

    public void Execute()
    {
        // The group does not exclude Destroyed entities, so an entity still present on a later
        // tick gets another label.
        foreach (GameEntity entitiy in entitys.GetEntities())
        {
            switch (entitiy.faceInfo.FaceType)
            {
                case FaceGenerate.Sad:
                    context.CreateEntity()
                        .AddScoreInfo("SAD!", entitiy.color.Color, entitiy.position.Position ,new Vector3(0,150,0));
                    break;
                case FaceGenerate.Happy:
                    context.CreateEntity()
                        .AddScoreInfo("Smile!", entitiy.color.Color, entitiy.position.Position ,new Vector3(0,150,0));
                    break;
                default:
                    // Other face types throw before the entity is marked Destroyed.
                    throw new System.ArgumentOutOfRangeException();
            }
            entitiy.ReplaceDestroyed(DestroyType.NormalDestroy);
        }
    }
}
