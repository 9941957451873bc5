using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// Unique, so the Game context holds one BaseController at most.
/// </summary>
[Game,Unique]
public class MainContrllerComponent:IComponent
{
    public BaseController Controller;
}
