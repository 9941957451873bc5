/// <summary>
/// State of the battle's ECS side, held by StateInfoComponent; distinct from Logic.Battle.BattleState.
/// </summary>
public enum BattleState
{
    Battle_None,
    Battle_Init,
    Battle_Running,
    Battle_Pause,
    Battle_PreEnd,
    Battle_Lose,
    Battle_WaitRelive,
    Battle_MaxSlice,
    Battle_End
}
