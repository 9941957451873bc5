/// <summary>
/// Kind of an obstacle and whether a cut can break it (Bind).
/// </summary>
public struct ObstacleInfo
{
    public ObstacleType Type;
    public bool Bind;

    public ObstacleInfo(ObstacleType type, bool bind)
    {
        Type = type;
        Bind = bind;
    }
}
