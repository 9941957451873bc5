using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The time scale to restore when the pause ends.
/// </summary>
[GameInfo]
public class PauseComponent : IComponent
{
    public float OldTimeScale;
}
