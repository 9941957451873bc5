using System.Collections.Generic;
using Entitas;

/// <summary>
/// Turns each dart given DardToBamboo into a new dart of table ToDartID, marked ToBamboo, at the same
/// place and heading; the old dart goes. A new entity is made because DartView reads ToBamboo only
/// when it is linked.
/// </summary>
public class DartToBambooSystem : ReactiveSystem<GameEntity>
{
    public DartToBambooSystem(IContext<GameEntity> context) : base(context)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.DardToBamboo.Added());
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasDardToBamboo && !entity.hasDestroyed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            GameEntity bamboo = DartCreatorUtility.CreateStandardDart(entity.dardToBamboo.ToDartID);
            bamboo.ReplacePosition(entity.position.Position);
            bamboo.ReplaceVelocity(entity.velocity.Value.normalized * bamboo.dartInfo.Speed);
            bamboo.isToBamboo = true;
            entity.AddDestroyed(DestroyType.NormalDestroy);
        }
    }
}
