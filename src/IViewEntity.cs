using Entitas;

/// <summary>
/// An entity of any context whose view is made from its Asset; LoadAssetSystem collects the Game,
/// Render and GameInfo entities through it.
/// </summary>
public interface IViewEntity : IEntity, IAssetEntity
{
}
