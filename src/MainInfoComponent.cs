using Entitas;
using Entitas.CodeGeneration.Attributes;

public class MainInfoComponent :IComponent
{
}
