/// <summary>
/// State of the tracked finger.
/// </summary>
public enum TouchState
{
    TouchUp,
    TouchStart,
    TouchDown
}
