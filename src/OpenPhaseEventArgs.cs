/*
 * Carries a phase id, settable only in the constructor, to handlers that open that phase.
 */
using GameFramework.Event;

public class OpenPhaseEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(OpenPhaseEventArgs).GetHashCode();
    public OpenPhaseEventArgs(int phase)
    {
        PhaseId = phase;
    }

    public int PhaseId { get; private set; }

    public override int Id
    {
        get
        {
            return EventId;
        }
    }

    public override void Clear()
    {
    }
}
