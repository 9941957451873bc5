using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Mesh bevel settings a shape view builds its mesh with.
/// </summary>
[Game]
public class SettingsComponent : IComponent
{
    public float UpperHeight;
    public float UpperInset;
    public float BevelHeight;
    public float BevelInset;
    public float BaseHeight;
    public float CornerBevel;
}
