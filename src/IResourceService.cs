using Entitas;

/// <summary>
/// Creates the view of an entity from its asset and links the two (implemented by
/// ResourceService).
/// </summary>
public interface IResourceService
{
    void LoadAsset(IContext context, IEntity entity, string value);
    void LoadMainAsset(IContext context, IEntity entity, string value);
}
