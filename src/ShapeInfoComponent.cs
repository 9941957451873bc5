using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;

/// <summary>
/// A shape's world vertices, the other piece of its last cut, its area at the start and its area
/// now.
/// </summary>
[Game]
public class ShapeInfoComponent : IComponent
{
    public ShapePoint[] shapes;
    public ShapePoint[] otherShapes;
    public float originArea;
    public float area;
}
