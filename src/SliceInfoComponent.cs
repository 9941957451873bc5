using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Areas reported to the interface after each cut.
/// </summary>
[GameInfo, Event(EventTarget.Self)]
public class SliceInfoComponent : IComponent
{
    public float CurrentArea;
    public float TotalArea;
}
