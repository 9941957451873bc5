namespace MCShape
{
    /// <summary>
    /// An end of a mesh creator edge (MCEdge).
    /// </summary>
    public class MCVertex
    {
    }

    /// <summary>
    /// Which way round an edge has been cut.
    /// </summary>
    public enum CutType
    {
        None,
        Clockwise,
        CounterClockwise,
        Both
    }
}
