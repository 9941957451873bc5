/// <summary>
/// 抽象service类
/// 每一个服务类都要继承这个类，并重写其中的销毁方法
/// </summary>
public abstract class AbsService
{
    public virtual void OnStateInfo(BattleState State)
    {

    }
    /// <summary>
    /// Every service must override this; Services.Destroy casts to AbsService, so a service that
    /// does not derive from it fails that cast.
    /// </summary>
    public abstract void Destroy();
}
