/*
 * Field-less Game-context flag; Entitas exposes it as a boolean on entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class DartIgnoreObstacleComponent : IComponent
{
    
}
