using Entitas;

/// <summary>
/// 分裂飞镖复制组件
/// </summary>
[Game]
public class DartFissionRecoveryComponent : IComponent
{
    /// <summary>
    /// The link is a plain int ID, like the other dart ID fields.
    /// </summary>
    public int ComponentID;
}
