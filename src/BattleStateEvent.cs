/*
 * Publishes a BridgeState value held in a readonly field that State returns, so the field keeps
 * the value the event was built with.
 */
using GameFramework.Event;

public class BattleStateEvent : GameEventArgs
{
    public static readonly int EventId = typeof(BattleStateEvent).GetHashCode();

    private readonly BridgeState _bridgeState;

    public BattleStateEvent(BridgeState bridgeState)
    {
        _bridgeState = bridgeState;
    }

    public override int Id
    {
        get { return EventId; }
    }

    public BridgeState State
    {
        get { return _bridgeState; }
    }

    public override void Clear()
    {
        
    }
}
