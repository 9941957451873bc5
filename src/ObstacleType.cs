/// <summary>
/// Kind of obstacle entity. EdgeObstacle is the same as IronEdge: the strips built along iron and
/// fire edges of the main shape.
/// </summary>
public enum ObstacleType
{
    Obstacle,
    IronEdge,
    EdgeObstacle = IronEdge
}
