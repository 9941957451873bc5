using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Flag: the dart has been turned into a bamboo dart.
/// </summary>
[Game]
public class ToBambooComponent : IComponent
{
}
