using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Timed hurt: the shape is harmless for IntervalTime, then hurts for Duration, counted from
/// StartTime; changed in place by ShapeHurtSystem.
/// </summary>
[Game]
public class ShapeHurtComponent : IComponent
{
    public float StartTime;
    public float Duration;
    public float IntervalTime;
    public ObstacleStatus Status;
}
