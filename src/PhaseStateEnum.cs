/// <summary>
/// A phase's state on the stage screen, as Logic.Level.GetPhaseState decides it.
/// </summary>
public enum PhaseStateEnum
{
    Pass,
    Battle,
    Level,
    Stars
}
