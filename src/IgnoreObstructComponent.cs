/*
 * Field-less Game-context flag exposed by Entitas as a boolean on entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class IgnoreObstructComponent : IComponent
{
}
