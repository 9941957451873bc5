using System;
using Entitas;
using GameFramework.Event;
using GameSlash;
using UniRx;
using UnityEngine;

/// <summary>
/// The battle's controller on the battle prefab Node_Game: the level it plays, the containers the views go
/// under, and the battle's state and counts as the logic asks for them.
/// </summary>
public class GameController : BaseController
{
    public Transform ShapeContainer;
    public Transform ObstacleInShape;
    public Transform EdgeInShape;
    public Transform DartInShape;
    public Transform RewardInShape;

    public CreateBackGround BackGround;
    public CreateBackGroundEffect BackGroundEffect;
    public Shake CameraShake;

    public int CurrentLvId { get; set; }

    /// <summary>Seconds between the end of play (PreEnd) and the battle's end, for the last effects to show.</summary>
    private const float EndDelay = 2f;

    private Contexts _contexts;
    private Systems _systems;
    /// <summary>A shield broke on this swipe: the rest of it is spared.</summary>
    private bool _swipeShielded;

    private void Start()
    {
        _contexts = Contexts.sharedInstance;
        Services.Singleton.Initialize(_contexts, this);
        Logic.Statistics.instance.init(this, CurrentLvId);
        _systems = new GameSystems(_contexts, this);
        _systems.Initialize();
        GameEntry.Event.Subscribe(BattleStateEvent.EventId, OnBattleState);
        GameEntry.Event.Subscribe(TutorialEventArgs.EventId, OnTutorial);
    }

    private void Update()
    {
        if (_systems == null)
        {
            return;
        }

        _systems.Execute();
        CheckDeadDart();
        _systems.Cleanup();
    }

    private void OnDestroy()
    {
        if (_systems == null)
        {
            return;
        }

        GameEntry.Event.Unsubscribe(BattleStateEvent.EventId, OnBattleState);
        GameEntry.Event.Unsubscribe(TutorialEventArgs.EventId, OnTutorial);
        _systems.TearDown();
        _systems.ClearReactiveSystems();
        Services.Singleton.Destroy();
        _contexts.Reset();
        _systems = null;
    }

    /// <summary>The interface's state turned into the battle's state.</summary>
    private void OnBattleState(object sender, GameEventArgs e)
    {
        switch (((BattleStateEvent)e).State)
        {
            case BridgeState.UIStart:
                ChangeState(BattleState.Battle_Running);
                // The level's tutorial starts with play, once the battle's interface listens for its steps.
                TutorialCreatorUtility.CreateTutorial(_contexts, Services.Singleton.GameService, Services.Singleton.LevelDataService.GetLevelSharpesData());
                break;
            case BridgeState.UIResume:
            case BridgeState.UIRelive:
                ChangeState(BattleState.Battle_Running);
                break;
            case BridgeState.UIPause:
                ChangeState(BattleState.Battle_Pause);
                break;
            case BridgeState.UIWinner:
                EndBattle();
                break;
            case BridgeState.UIMaxSlice:
                ChangeState(BattleState.Battle_MaxSlice);
                break;
            case BridgeState.UIQuit:
                // Leaving stops play without another outcome.
                ChangeState(BattleState.Battle_None);
                break;
        }
    }

    private void ChangeState(BattleState state)
    {
        _contexts.gameInfo.stateInfoEntity.ReplaceStateInfo(state);
    }

    /// <summary>Play ends (PreEnd), then after a while the battle ends (End), won or lost as Logic.Battle knows.</summary>
    private void EndBattle()
    {
        ChangeState(BattleState.Battle_PreEnd);
        Observable.Interval(TimeSpan.FromSeconds(EndDelay), Scheduler.MainThreadIgnoreTimeScale).Take(1).TakeUntilDisable(this).Subscribe(_ =>
        {
            ChangeState(BattleState.Battle_End);
        });
    }

    /// <summary>
    /// The lose rule: the swipe touching a dart that may not be cut, or an obstacle or edge while it hurts, breaks a
    /// held shield, which spares the rest of that swipe, or else ends the battle lost (marking the dart).
    /// </summary>
    private void CheckDeadDart()
    {
        if (!isRunning() || _contexts.game.slashInfo.Status != SlashStatus.Slashing)
        {
            _swipeShielded = false;
            return;
        }

        if (_swipeShielded)
        {
            return;
        }

        IInputService input = Services.Singleton.InputService;
        foreach (GameEntity dart in _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.DartInfo, GameMatcher.Position).NoneOf(GameMatcher.Destroyed)).GetEntities())
        {
            Vector2 hit;
            if (dart.isDartFrozen || dart.dartSlash.CanSlash ||
                !iSlash.SlashMath.CircleCollidesSegment(dart.position.Position, dart.dartInfo.Radius, input.LastPos, input.CurPos, out hit))
            {
                continue;
            }

            Hit(dart);
            return;
        }

        foreach (GameEntity obstacle in HurtObstacles().GetEntities())
        {
            if (obstacle.shapeHurt.Status == ObstacleStatus.Hurt && ShapeUtils.IsIntersected(obstacle.shapeInfo.shapes, input.LastPos, input.CurPos))
            {
                Hit(null);
                return;
            }
        }
    }

    /// <summary>Obstacles and edges that hurt a swipe while they are red: the lose rule's and the shield's.</summary>
    private static IGroup<GameEntity> HurtObstacles()
    {
        return Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.ObstacleInfo, GameMatcher.ShapeHurt).NoneOf(GameMatcher.Destroyed));
    }

    /// <summary>A hit on a dart, or on an obstacle or edge while it hurts (no dart): the shield breaks, or the battle ends lost.</summary>
    private void Hit(GameEntity dart)
    {
        GameInfoContext gameInfo = _contexts.gameInfo;
        if (gameInfo.hasItemShield && gameInfo.itemShield.Count > 0)
        {
            gameInfo.itemShieldEntity.ReplaceItemShield(false, gameInfo.itemShield.Count - 1);
            _swipeShielded = true;
            return;
        }

        if (dart != null)
        {
            gameInfo.GetGroup(GameInfoMatcher.SliceInfo).GetSingleEntity().ReplaceGameTips(new TipsInfo(dart.position.Position, dart.position.Position, TipsType.DeadDart));
        }
        EndBattle();
    }

    /// <summary>The tutorial moves on when the operation its current step waits for is done.</summary>
    private void OnTutorial(object sender, GameEventArgs e)
    {
        TutorialEventArgs args = (TutorialEventArgs)e;
        GameContext game = _contexts.game;
        if (game.hasTutorial && game.tutorial.GetInfo().HasParam("event") && game.tutorial.GetInfo().GetStringParam("event") == args.Operation)
        {
            game.CreateEntity().AddTutorialNext(args.Params);
        }
    }

    public override bool isRunning()
    {
        GameInfoContext gameInfo = Contexts.sharedInstance.gameInfo;
        return gameInfo.hasStateInfo && gameInfo.stateInfo.State == BattleState.Battle_Running;
    }

    public override bool isTutorial()
    {
        return Contexts.sharedInstance.game.hasTutorial;
    }

    public override int GetGameInfo(GameInfoType type)
    {
        GameContext game = Contexts.sharedInstance.game;
        switch (type)
        {
            case GameInfoType.DartCount:
                return game.GetGroup(GameMatcher.AllOf(GameMatcher.DartInfo).NoneOf(GameMatcher.Destroyed)).count;
            case GameInfoType.BambooDartCount:
                return game.GetGroup(GameMatcher.AllOf(GameMatcher.DartInfo, GameMatcher.ToBamboo).NoneOf(GameMatcher.Destroyed)).count;
            case GameInfoType.FrozenDartCount:
                return game.GetGroup(GameMatcher.AllOf(GameMatcher.DartInfo, GameMatcher.DartFrozen).NoneOf(GameMatcher.Destroyed)).count;
            case GameInfoType.ObstacleCount:
                return game.GetGroup(GameMatcher.AllOf(GameMatcher.ObstacleInfo).NoneOf(GameMatcher.Destroyed)).count;
            default:
                return HurtObstacles().count;
        }
    }

    /// <summary>A vibration request; the game info view plays it if the settings allow.</summary>
    public void TriggerVibrate(Impact impact, float time)
    {
        Contexts.sharedInstance.gameInfo.CreateEntity().AddVibrate(time, impact);
    }

    public override void ChangeSlowEffect(bool on)
    {
        if (on)
        {
            BackGroundEffect.ShowItemSlowEffect();
        }
        else
        {
            BackGroundEffect.HideItemSlowEffect();
        }
    }

    public override void Shake(float magnitude, float time, bool unscaled)
    {
        CameraShake.StartShake(magnitude, time, 0, unscaled);
    }

    public override void ChangeBackgroundColor(Color top, Color bottom)
    {
        BackGround.topColor = top;
        BackGround.bottomColor = bottom;
        BackGround.CreateBackGroundMesh();
    }
}
