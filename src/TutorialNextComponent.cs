using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// A request to go to the next tutorial step, with the params of the event that completed it.
/// </summary>
[Game]
public class TutorialNextComponent : IComponent
{
    public Dictionary<string, string> Param;
}
