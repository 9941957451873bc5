using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// A floating text: what it says, its color, where it starts and its offset from there.
/// </summary>
[Game]
public class ScoreInfoComponent : IComponent
{
    public string Text;
    public Color Color;
    public Vector2 Position;
    public Vector3 Offset;
}
