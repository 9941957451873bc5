/*
 * Sends one DELAYTIME tutorial event for each entity with a DELAYTIME tutorial step that gets
 * Destroyed added.
 */
using System.Collections.Generic;
using Entitas;

public class TutorialDelaySystem :ReactiveSystem<GameEntity>
{
    public TutorialDelaySystem(IContext<GameEntity> context) : base(context)
    {
    }

    /// <summary>
    /// This overload takes an existing collector instead of building one from GetTrigger.
    /// </summary>
    public TutorialDelaySystem(ICollector<GameEntity> collector) : base(collector)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Destroyed.Added());
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasTutorialStep && entity.tutorialStep.Info.type == TutorialType.DELAYTIME;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        for (int i = 0; i < entities.Count; i++)
        {
            // The entity itself is not passed; the event carries null.
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.DELAYTIME, null);
        }
    }
}
