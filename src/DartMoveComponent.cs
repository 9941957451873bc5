/*
 * Field-less Game-context flag; Entitas exposes it as a boolean on entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class DartMoveComponent : IComponent
{
}
