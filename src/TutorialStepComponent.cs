using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// A tutorial step on screen.
/// </summary>
[Game]
public class TutorialStepComponent : IComponent
{
    public TutorialInfo Info;
}
