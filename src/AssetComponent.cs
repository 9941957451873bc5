/*
 * Holds an asset name string, registered for the Game, Render and GameInfo contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game,Render, GameInfo]
public class AssetComponent : IComponent
{
    public string AssetName;
}
