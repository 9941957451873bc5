/*
 * Integer ID marked PrimaryEntityIndex, so Entitas generates a unique entity lookup by ID.
 */
using Entitas.CodeGeneration.Attributes;
using Entitas;

[Game]
public class IDComponent : IComponent
{
    [PrimaryEntityIndex]
    public int ID;
}
