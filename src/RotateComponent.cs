using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Angle in degrees.
/// </summary>
[Game, Event(EventTarget.Self)]
public class RotateComponent : IComponent
{
    public float Value;
}
