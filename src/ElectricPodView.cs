/*
 * Keeps a GameObject at a game entity's position. Link hooks position, destroy and teardown and
 * places the object. OnPosition moves it at a fixed z of -1. Destroy and teardown both remove all
 * three listeners, then Destroyed unlinks and destroys the object.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;

public class ElectricPodView : MonoBehaviour, IView, IGamePositionListener,
    IGameDestroyedListener, IGameTeardownListener
{
    GameEntity entity;
    
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        GameEntity gameEntity = (GameEntity) entity;

        this.entity = gameEntity;
        
        gameEntity.AddGamePositionListener(this);
        gameEntity.AddGameDestroyedListener(this);
        gameEntity.AddGameTeardownListener(this);

        Vector2 pos = gameEntity.position.Position;
        // Setting the position from a Vector2 gives z 0 until the first OnPosition moves it to -1.
        transform.position = pos;
    }

    public virtual void OnPosition(GameEntity entity, Vector2 value)
    {
        transform.position = new Vector3(value.x, value.y, -1);
    }

    protected void Destroyed()
    {
        // Unlinking before Destroy detaches the GameObject from the entity straight away, while
        // Unity completes the destroy only after the current frame.
        this.gameObject.Unlink();
        GameObject.Destroy(this.gameObject);
    }

    public void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGamePositionListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }

    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGamePositionListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
}
