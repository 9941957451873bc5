/*
 * Drives each collected item through a timed life: when an item's state is ItemViewCallOver it
 * starts the item's effect and takes its duration from level data, applies per-frame effects while
 * time remains, then ends the effect and marks the item Destroyed. Item IDs map to effects: 1
 * shield, 2 destroy darts, 3 power blade, 4 bamboo darts, 5 slow motion, 7 frozen dart. Time is
 * counted in unscaled delta time and pauses while the main controller is not running or a tutorial
 * holds this item's cooldown.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using GameSlash;
using iSlash;

public class ItemHandleSystem : IInitializeSystem, IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly ILevelDataService _dataService;

    private readonly IGameService _gameService;
    private readonly ITimeService _timeService;
    private IGroup<GameEntity> _itemGroup;
    private ISoundService _soundService;
    private IGroup<GameEntity> _tutorialEntity;

    private BaseController MainController;

    public ItemHandleSystem(Contexts contexts, ILevelDataService dataService, IRandomService rndService,
        ITimeService timeService, ILogService logService, ISoundService soundService, IGameService gameService)
    {
        _contexts = contexts;
        _dataService = dataService;
        _timeService = timeService;
        _soundService = soundService;
        _gameService = gameService;
    }

    public void Execute()
    {
        foreach (GameEntity gameEntity in _itemGroup.GetEntities())
        {
            HandleItem(gameEntity);
        }
    }

    public void Initialize()
    {
        _itemGroup = _contexts.game.GetGroup(GameMatcher.ItemInfo);
        _tutorialEntity = _contexts.game.GetGroup(GameMatcher.Tutorial);
        // Cached once from the context, so GameInitSystem must have set the main controller before
        // this runs.
        MainController = _contexts.game.mainContrller.Controller;
    }

    private void HandleItem(GameEntity item)
    {
        // Nothing advances while the controller is not running, so an item's time freezes during
        // that state.
        if (!_contexts.game.mainContrller.Controller.isRunning())
        {
            return;
        }

        ItemInfo itemInfo = item.itemInfo.Info;
        // A tutorial can hold a running item's countdown by naming its ID in the pauseItemCD
        // parameter; the item then keeps its DurationTime unchanged.
        if (itemInfo.State == ItemState.ItemRun && _tutorialEntity.GetSingleEntity() != null)
        {
            TutorialInfo tutorialInfo = _contexts.game.tutorial.GetInfo();
            if (tutorialInfo.HasParam("pauseItemCD"))
            {
                if (tutorialInfo.GetIntParam("pauseItemCD") == itemInfo.ID)
                {
                    return;
                }
            }
        }

        // Unscaled time is used so the slow-motion item, which lowers time speed, does not stretch
        // its own duration.
        itemInfo.DurationTime += _timeService.UnscaledDeltaTime();
        if (itemInfo.State == ItemState.ItemViewCallOver)
        {
            itemInfo.State = ItemState.ItemRun;
            // DurationTime restarts at zero here, dropping the frame just added; e.g. with
            // Duration 5 the item then runs until 5 unscaled seconds have accrued.
            itemInfo.DurationTime = 0;
            itemInfo.Duration = _dataService.GetItemTime(itemInfo.ID);
            ActionBegin(item);
        }
        else if (itemInfo.State == ItemState.ItemRun)
        {
            if (itemInfo.DurationTime < itemInfo.Duration)
            {
                ActionRun(item, itemInfo.Duration - itemInfo.DurationTime);
            }
            else
            {
                // ItemDestroy matches neither branch, so ActionEnd runs once even while the entity
                // stays in the group.
                itemInfo.State = ItemState.ItemDestroy;
                ActionEnd(item);
            }
        }

        item.itemInfo.Info = itemInfo;
    }

    private void ActionBegin(GameEntity entity)
    {
        ItemInfo itemInfo = entity.itemInfo.Info;
        // Other IDs, such as 6, have no begin effect but still count down and are destroyed at the
        // end; int.Parse throws if a "count" or "ItemID" parameter is not an integer.
        if (itemInfo.ID == 2)
        {
            DestroyDart(int.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID, "count")));
        }
        else if (itemInfo.ID == 5)
        {
            SlowDown(DataTableParse.ParseFloat(_dataService.GetItemParam(entity.itemInfo.Info.ID, "timeSpeed")));
        }
        else if (itemInfo.ID == 1)
        {
            AddShield(1);
        }
        else if (itemInfo.ID == 4)
        {
            ToBambooDart(int.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID, "count")), int.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID, "ItemID")));
        }
        else if (itemInfo.ID == 3)
        {
            SetPowerBlade(true);
        }
        else if (itemInfo.ID == 7)
        {
            ToFrozenDart();
        }
    }

    private void ToFrozenDart()
    {
        // One dart not already frozen has its path movement, DartMove flag and dragon-child link
        // removed before it is flagged frozen.
        List<GameEntity> res = GetLastDart(1, new int[0], true);
        foreach (GameEntity gameEntity in res)
        {
            if (gameEntity.hasPathMove)
            {
                gameEntity.RemovePathMove();
            }

            if (gameEntity.isDartMove)
            {
                gameEntity.isDartMove = false;
            }

            if (gameEntity.hasDartDragonChild)
            {
                gameEntity.RemoveDartDragonChild();
            }

            gameEntity.isDartFrozen = true;
        }
    }

    private void ActionRun(GameEntity entity, float remainTime)
    {
        ItemInfo itemInfo = entity.itemInfo.Info;
        if (itemInfo.ID == 5)
        {
            // The grey screen effect is switched off during the last second; only the time speed
            // is set again each frame, so nothing turns the effect back on.
            if (remainTime <= 1f)
            {
                MainController.ChangeSlowEffect(false);
            }

            _timeService.SetTimeSpeed(DataTableParse.ParseFloat(_dataService.GetItemParam(entity.itemInfo.Info.ID, "timeSpeed")));
        }
    }

    /// <summary>
    /// Ends the effect for slow motion (ID 5) and power blade (ID 3); every item, whatever its ID,
    /// is then marked Destroyed unless it already is.
    /// </summary>
    private void ActionEnd(GameEntity entity)
    {
        ItemInfo itemInfo = entity.itemInfo.Info;
        if (itemInfo.ID == 5)
        {
            SlowResum();
        }
        else if (itemInfo.ID == 3)
        {
            SetPowerBlade(false);
        }

        if (!entity.hasDestroyed)
        {
            entity.AddDestroyed(DestroyType.NormalDestroy);
        }

    }

    /// <summary>
    /// Keeps one ItemShield in gameInfo: the first shield creates it and later ones add to its
    /// count, e.g. count 2 becomes 3.
    /// </summary>
    private void AddShield(int count)
    {
        if (!_contexts.gameInfo.hasItemShield)
        {
            _contexts.gameInfo.CreateEntity().AddItemShield(true, count);
        }
        else
        {
            _contexts.gameInfo.itemShieldEntity.ReplaceItemShield(true, _contexts.gameInfo.itemShield.Count + count);
        }
    }


    /// <summary>
    /// Each destroyed dart triggers its own screen shake and medium vibration; frozen darts can be
    /// picked here.
    /// </summary>
    private void DestroyDart(int count)
    {
        List<GameEntity> lastDart = GetLastDart(count, new int[0], false);
        foreach (GameEntity gameEntity in lastDart)
        {
            _contexts.game.mainContrller.Controller.Shake(0.375f,0.4f,true);
            gameEntity.AddDestroyed(DestroyType.ItemDestroy);
            _contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime,Impact.Medium);
        }
    }

    private void ToBambooDart(int count, int toDartID)
    {
        // Darts already of the target table ID and frozen darts are skipped; each chosen dart gets
        // DardToBamboo with that ID.
        List<GameEntity> lastDart = GetLastDart(count,new []{toDartID},true);
        foreach (GameEntity gameEntity in lastDart)
        {
            gameEntity.AddDardToBamboo(toDartID);
        }
    }

    /// <summary>
    /// Picks up to count darts at random. It skips darts that are mothers of dragon children, darts
    /// whose table ID is filtered, and frozen darts when asked. It can return fewer than count darts,
    /// or none.
    /// </summary>
    private List<GameEntity> GetLastDart(int count, int[] filterTableIDs, bool filterFrozen = false)
    {
        List<GameEntity> res = new List<GameEntity>();
        GameEntity[] dartEntitys = _contexts.game.GetGroup(GameMatcher.DartInfo).GetEntities();
        GameEntity[] dartChildEntitys = _contexts.game.GetGroup(GameMatcher.DartDragonChild).GetEntities();
        List<int> dartChildMothers = dartChildEntitys.ToList()
            .ConvertAll(entity => entity.dartDragonChild.MotherComponentID);
        List<GameEntity> dartEntityList = dartEntitys.ToList();
        dartEntityList.Shuffle();
        foreach (GameEntity dartEntity in dartEntityList)
        {
            if (dartChildMothers.Contains(dartEntity.iD.ID))
            {
                continue;
            }

            if(res.Contains(dartEntity) || filterTableIDs.Contains(dartEntity.dartInfo.TableID))
            {
                continue;
            }

            if (filterFrozen && dartEntity.isDartFrozen)
            {
                continue;
            }
            res.Add(dartEntity);
            // The check runs after each add, so a count of 0 or less never stops the loop and
            // every eligible dart is returned.
            if (res.Count == count)
            {
                break;
            }
        }

        return res;
    }

    private void SlowDown(float para)
    {
        _timeService.SetTimeSpeed(para);
        //屏幕变灰
        MainController.ChangeSlowEffect(true);
    }


    /// <summary>
    /// The slow effect is switched off by ActionRun in the item's last second, not here.
    /// </summary>
    private void SlowResum()
    {
        _timeService.SetTimeSpeed(1);
    }


    /// <summary>
    /// Sets the context flag and sends the view layer PowerOn or PowerOff to match.
    /// </summary>
    private void SetPowerBlade(bool setting)
    {
        _contexts.game.isItemPowerBlade = setting;
        if (setting)
        {
            _gameService.NotifyViewMessage(GameToViewInfo.PowerOn);
        }
        else
        {
            _gameService.NotifyViewMessage(GameToViewInfo.PowerOff);
        }
    }
}
