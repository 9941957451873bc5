/*
 * Holds one CanSlash boolean for an entity in the Game context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class DartSlashComponent : IComponent
{
    public bool CanSlash;
}
