using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique: whether the player is cutting, and when the current swipe first crossed the shape.
/// </summary>
[Game, Unique]
public class SlashInfoComponent : IComponent
{
    public SlashStatus Status;
    public float FirstIntersectionTime;
}
