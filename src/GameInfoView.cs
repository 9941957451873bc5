/*
 * Bridges a game-info entity to the UI and the device: Link subscribes to six event types on the
 * entity and creates a line helper, after which each callback forwards its data as framework
 * events, draws tip lines, spawns dart effects or triggers vibration. Only teardown removes the
 * subscriptions, unlinks and destroys the object.
 */
using GameFramework;
using GameFramework.Event;
using GameSlash;
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class GameInfoView : MonoBehaviour, IView, ISliceInfoListener, IGameInfoTeardownListener, IStateInfoListener, IGameTipsListener, IItemShieldListener,IVibrateListener
{
    LineCompView lineView;
    public GameObject DeadDart;

    IGameService _GameService;
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);

        //登记监听
        GameInfoEntity gameEntity = (GameInfoEntity)entity;
        gameEntity.AddSliceInfoListener(this);
        gameEntity.AddStateInfoListener(this);
        gameEntity.AddGameInfoTeardownListener(this);
        gameEntity.AddGameTipsListener(this);
        gameEntity.AddItemShieldListener(this);
        gameEntity.AddVibrateListener(this);
        Init();
        _GameService = Services.Singleton.GameService;
    }
    private void Init()
    {
        lineView = new LineCompView();
        // The line view gets its own instance of the loaded material rather than the shared asset.
        Material base_Material =(Material) GameBattleResource.BattleResource.GetAsset("M_DotLine");
        Material target_Material = UnityEngine.Object.Instantiate(base_Material);
        lineView.Init(target_Material, this,-3);
    }

    private void FixedUpdate()
    {
    }

    protected void Destroyed()
    {
        Destroy(gameObject);
    }
    public void OnTeardown(GameInfoEntity entity)
    {
        // Listeners are removed and the object unlinked before it is destroyed.
        RemoveLink(entity);
        Destroyed();
    }

    /// <summary>
    /// Reverses every subscription made in Link and unlinks the GameObject; being public, it can
    /// detach the view without destroying it.
    /// </summary>
    public void RemoveLink(GameInfoEntity entity)
    {
        entity.RemoveSliceInfoListener(this);
        entity.RemoveStateInfoListener(this);
        entity.RemoveGameInfoTeardownListener(this);
        entity.RemoveGameTipsListener(this);
        entity.RemoveItemShieldListener(this);
        entity.RemoveVibrateListener(this);
        gameObject.Unlink();
    }
    public void OnSliceInfo(GameInfoEntity entity, float CurrentArea, float TotalArea)
    {
        GameSlash.GameEntry.Event.Fire(this, new BattleSliceEvent(CurrentArea, TotalArea));
    }

    public void OnStateInfo(GameInfoEntity entity, BattleState State)
    {
        // Services are told of the new state before the UI event fires.
        Services.Singleton.OnStateInfo(State);
        GameSlash.GameEntry.Event.Fire(this, new GameStateToUIEvent(State));
    }

    public void OnGameTips(GameInfoEntity entity, TipsInfo TipInfo)
    {
        // Each tip type maps to one line style; DeadDart instead spawns a DeadDart copy parented
        // to this object at the start point on the effect depth; other types do nothing.
        if (TipInfo.ShowType == TipsType.DotRay)
        {
            lineView.ShowDotLine(TipInfo.Start, TipInfo.End);
        }
        else if (TipInfo.ShowType == TipsType.SlashRay)
        {
            lineView.ShowSlashLine(TipInfo.Start, TipInfo.End);
        }
        else if (TipInfo.ShowType == TipsType.SlashRay_Power)
        {
            lineView.ShowPowerLine(TipInfo.Start, TipInfo.End);
        }
        else if(TipInfo.ShowType == TipsType.DeadDart)
        {
            GameObject dart = GameObject.Instantiate(DeadDart);
            dart.transform.parent = gameObject.transform;
            dart.transform.position = new Vector3(TipInfo.Start.x, TipInfo.Start.y, ZCollection.EffectZ);
        }
    }

    public void OnItemShield(GameInfoEntity entity, bool Add, int Count)
    {
        // Only removal of a shield fires an event; adding one is ignored.
        if (!Add)
        {
            GameSlash.GameEntry.Event.Fire(this, new BattleItemInvalidEvent(1, Count));
        }
    }
    float VibrateTime;
    Impact VibrateImpact;
    /// <summary>
    /// One-shot: stores the values, triggers vibration through the service fetched in Link, then
    /// destroys the entity, so Link must have run first.
    /// </summary>
    public void OnVibrate(GameInfoEntity entity, float Time, Impact Impact)
    {
        VibrateTime = Time;
        VibrateImpact = Impact;
        _GameService.TriggerVibrate(VibrateImpact);
        entity.Destroy();
    }
}
