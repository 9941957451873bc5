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
                // Obstacles that hurt a swipe.
                return game.GetGroup(GameMatcher.AllOf(GameMatcher.ObstacleInfo, GameMatcher.ShapeHurt).NoneOf(GameMatcher.Destroyed)).count;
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
