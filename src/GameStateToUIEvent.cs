/*
 * Sends a BattleState to the UI; it sits in a readonly field exposed through State, so the field
 * cannot be reassigned after construction.
 */
using GameFramework.Event;

public class GameStateToUIEvent : GameEventArgs
{
    public static readonly int EventId = typeof(GameStateToUIEvent).GetHashCode();

    private readonly BattleState _battleState;
    public GameStateToUIEvent(BattleState state)
    {
        _battleState = state;
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }

    public BattleState State
    {
        get { return _battleState; }
    }
}
