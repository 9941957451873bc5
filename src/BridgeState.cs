/// <summary>
/// What the interface asks of the battle, carried by BattleStateEvent.
/// </summary>
public enum BridgeState
{
    UIStart,
    UIPause,
    UIResume,
    UIQuit,
    UIRelive,
    UIWinner,
    UIMaxSlice
}
