/*
 * Holds an integer frame value, shared by the Game and Render contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game,Render]
public class DestroyFrameComponent : IComponent
{
    public int Frame;
}
