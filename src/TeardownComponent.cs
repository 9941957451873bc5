using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Flag: the battle is being torn down; views linked to the entity remove themselves.
/// </summary>
[Game, Render, GameInfo, Event(EventTarget.Self)]
public class TeardownComponent : IComponent
{
}
