using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// A dart's direction scaled by its speed.
/// </summary>
[Game, Event(EventTarget.Self)]
public class VelocityComponent : IComponent
{
    public Vector2 Value;
}
