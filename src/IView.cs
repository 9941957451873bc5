using Entitas;

/// <summary>
/// The script on a view prefab: ResourceService links it to the entity it shows.
/// </summary>
public interface IView
{
    void Link(IEntity entity, IContext context);
}
