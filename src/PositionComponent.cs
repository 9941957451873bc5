using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// World position in the Game and Render contexts; views follow it through the Self event.
/// </summary>
[Game, Render, Event(EventTarget.Self)]
public class PositionComponent : IComponent
{
    public Vector2 Position;
}
