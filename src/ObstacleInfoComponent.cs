using Entitas;

[Game]
public class ObstacleInfoComponent : IComponent
{
    public ObstacleInfo Info;
}
