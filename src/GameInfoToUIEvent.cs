/*
 * Sends a current and a total area to the UI; the constructor takes curArea first, then totalArea,
 * and both sit in readonly fields behind read-only properties.
 */
using GameFramework.Event;

public class GameInfoToUIEvent : GameEventArgs
{
    public static readonly int EventId = typeof(GameInfoToUIEvent).GetHashCode();

    private readonly float _totalArea;
    private readonly float _curArea;
    public GameInfoToUIEvent(float curArea,float totalArea)
    {
        _curArea = curArea;
        _totalArea = totalArea;
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }

    public float CurArea
    {
        get { return _curArea; }
    }

    public float TotalArea
    {
        get { return _totalArea; }
    }
}
