using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// Back-and-forth movement along Path toward the point at CurrTargetPathIndex; the fields are
/// changed in place by PathMoveSystem.
/// </summary>
[Game]
public class PathMoveComponent : IComponent
{
    public float Speed;
    public List<Vector2> Path;
    public int CurrTargetPathIndex;
    public MoveFromToStatus Status;
}
