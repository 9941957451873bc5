using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// A vibration request on its own entity; the Any event reaches the listener on the game info
/// entity, which destroys the request.
/// </summary>
[GameInfo, Event(EventTarget.Any)]
public class VibrateComponent : IComponent
{
    public float Time;
    public Impact Impact;
}
