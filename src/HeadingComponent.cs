/*
 * Single float heading value stored on Render-context entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Render]
public class HeadingComponent : IComponent
{
    public float Value;
}
