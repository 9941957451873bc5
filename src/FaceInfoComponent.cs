/*
 * Entitas component of the Game context holding one FaceGenerate value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class FaceInfoComponent : IComponent
{
    public FaceGenerate FaceType;
}
