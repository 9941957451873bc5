/*
 * Eagerly created service locator: Initialize builds every service and must run before any field
 * is read. State notifications and Destroy go only to services cast to AbsService, here the input
 * and time services, so those casts need these concrete types.
 */
using Entitas;
using GameSlash;
using UnityEngine;

public class Services
{
    // service list
    public IInputService InputService;
    public IResourceService ResourceService;
    public ILevelDataService LevelDataService;
    public IRandomService RandomService;
    public ITimeService TimeService;
    public IGameService GameService;
    public ILogService LogService;
    public ISoundService SoundService;

    //创建一个全局的Service实体
    public static Services Singleton = new Services();

    private Services() { }

    public void Initialize(Contexts contexts, GameController gameController)
    {
        //创建Service实例
        InputService = new InputServerice();
        // ResourceService and LevelDataService both keep the gameController passed in here.
        ResourceService = new ResourceService(gameController);
        LevelDataService = new LevelDataService(gameController);
        RandomService = new RandomService();
        TimeService = new UnityTimeService();
        GameService = new GameService();
        LogService = new LogService();
        SoundService = new SoundService();
    }

    /// <summary>
    /// 状态通知，所有的服务类都会收到这个通知
    /// </summary>
    /// <param name="State"></param>
    public void OnStateInfo(BattleState State)
    {
        ((AbsService)InputService).OnStateInfo(State);
    }

    /// <summary>
    /// Service销毁
    /// </summary>
    public void Destroy()
    {
        ((AbsService)TimeService).Destroy();
        ((AbsService)InputService).Destroy();
    }
}
