/*
 * Checks the generated Entitas layer on fresh contexts: event systems that move and unlink an
 * ElectricPodView, unique components that never hold two entities, and the ID entity index. Each
 * test first calls NewContexts, which resets the engine and replaces Contexts.sharedInstance, so
 * no entity survives from an earlier test.
 */
using Entitas;
using UnityEngine;
using Xunit;

// The battle's ECS layer: event systems reaching the game's views, unique components, the ID index.
public class EcsTests
{
    static Contexts NewContexts()
    {
        Engine.Reset();
        Contexts.sharedInstance = new Contexts();
        return Contexts.sharedInstance;
    }

    [Fact]
    public void PositionEventMovesTheLinkedViewAndDestroyedEventUnlinksIt()
    {
        var contexts = NewContexts();
        var events = new GameEventSystems(contexts);
        var pod = contexts.game.CreateEntity();
        pod.AddPosition(new Vector2(1, 2));
        var view = new GameObject("Pod").AddComponent<ElectricPodView>();
        view.Link(pod, contexts.game);
        // Link places the view at once at the entity's position with z 0, while the event system
        // places it at z -1, as the next check shows.
        Assert.Equal(new Vector3(1, 2, 0), view.transform.position);

        pod.ReplacePosition(new Vector2(3, 4));
        events.Execute();
        Assert.Equal(new Vector3(3, 4, -1), view.transform.position);

        pod.AddDestroyed(DestroyType.NormalDestroy);
        events.Execute();
        // The Destroyed component makes the view drop all three listeners; its GameObject is gone
        // only after the next frame.
        Assert.False(pod.hasGamePositionListener || pod.hasGameDestroyedListener || pod.hasGameTeardownListener);
        Engine.Frame();
        Assert.True(view == null);

        // With no listener left, a later position change must pass through Execute without error.
        pod.ReplacePosition(new Vector2(5, 6));
        events.Execute();
    }

    [Fact]
    public void UniqueComponentsKeepExactlyOneEntity()
    {
        var game = NewContexts().game;
        game.ReplaceCommonSpeedRatio(1f);
        game.ReplaceCommonSpeedRatio(0.5f);
        Assert.Single(game.GetGroup(GameMatcher.CommonSpeedRatio).GetEntities());
        // The time service scales by the unique ratio: with a 0.02 fixed step and time scale 1, a
        // ratio of 0.5 gives 0.01.
        Assert.Equal(0.5f * Time.fixedDeltaTime * Time.timeScale, new UnityTimeService().DeltaTime());
        // Set, unlike Replace, throws when the unique entity already exists.
        Assert.Throws<EntitasException>(() => game.SetCommonSpeedRatio(2f));

        game.isItemPowerBlade = true;
        game.isItemPowerBlade = true;
        Assert.Single(game.GetGroup(GameMatcher.ItemPowerBlade).GetEntities());
        game.isItemPowerBlade = false;
        Assert.False(game.isItemPowerBlade);
        Assert.Empty(game.GetGroup(GameMatcher.ItemPowerBlade).GetEntities());
    }

    [Fact]
    public void IdIndexFindsTheEntityWithThatId()
    {
        var game = NewContexts().game;
        var first = game.CreateEntity();
        first.AddID(first.creationIndex);
        var second = game.CreateEntity();
        second.AddID(second.creationIndex);

        Assert.Same(second, game.GetEntityWithID(second.iD.ID));
        Assert.Same(first, game.GetEntityWithID(first.iD.ID));

        first.Destroy();
        Assert.Null(game.GetEntityWithID(first.creationIndex));
    }
}
