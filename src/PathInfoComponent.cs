using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// How an obstacle moves: Type says how, RotateValue is its turn speed in degrees per second.
/// </summary>
[Game]
public class PathInfoComponent : IComponent
{
    public float Speed;
    public float RotateValue;
    public PathType Type;
}
