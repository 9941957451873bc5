/*
 * Stores a Vector2 input value on Input-context entities.
 */
using Entitas;
using UnityEngine;

[Input]
public sealed class InputComponent : IComponent
{
    public Vector2 value;
}
