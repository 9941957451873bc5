/*
 * Advances the active tutorial whenever a TutorialNext entity is added to the game context. Each
 * trigger entity is used up by marking it destroyed. If steps remain, the tutorial component moves
 * to its next index, and that step is started with the trigger's parameters. Otherwise every step
 * entity is destroyed, the level is marked passed, the tutorial entity is destroyed and the game
 * service is told the tutorial is done.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using GameSlash.GameBattleXmlData;


public class TutorialNextSystem : ReactiveSystem<GameEntity>
{
    public TutorialNextSystem(IContext<GameEntity> context) : base(context)
    {
    }
    public TutorialNextSystem(ICollector<GameEntity> collector) : base(collector)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.TutorialNext.Added());
    }

    protected override bool Filter(GameEntity entity)
    {
        return !entity.hasDestroyed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        Contexts contexts = Contexts.sharedInstance;
        foreach (var entity in entities)
        {
            // The trigger is marked destroyed first, so Filter skips it if it is collected again.
            entity.AddDestroyed(DestroyType.NormalDestroy);
            var tutorial = contexts.game.tutorial;

            //下一步
            if (!tutorial.IsDone())
            {
                tutorial.Next();
                // The trigger's Param is merged into the step only when that step is a mask type.
                TutorialCreatorUtility.CreateTutorial(tutorial.TutorialLists[tutorial.TutorialIndex], tutorial.TutorialIndex, entity.tutorialNext.Param);
            }
            else
            {
                // Removes the HAND, REDLINE and DELAYTIME step entities that were kept alive,
                // before the tutorial entity itself is destroyed.
                ClearStep();
                //确定进度解锁
                Services.Singleton.GameService.PassTutorial(tutorial.LevelID);
                contexts.game.tutorialEntity.AddDestroyed(DestroyType.NormalDestroy);
                Services.Singleton.GameService.TutorialDone();
            }
        }
    }

    protected void ClearStep()
    {
        Contexts contexts = Contexts.sharedInstance;
        var group = contexts.game.GetEntities(GameMatcher.TutorialStep);
        foreach (var entity in group)
        {
            if (!entity.hasDestroyed)
            {
                entity.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
    }
}
