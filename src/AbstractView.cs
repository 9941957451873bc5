/*
 * Binds a Unity GameObject to a GameEntity and removes it again: Link ties the object to the
 * entity and subscribes to its destroyed and teardown events, and either event unsubscribes both
 * before unlinking and destroying the object.
 */
using Entitas;
using Entitas.Unity;
using UnityEngine;

public abstract class AbstractView : MonoBehaviour, IView, IGameDestroyedListener, IGameTeardownListener 
{
    public virtual void Link(IEntity entity, IContext context)
    {
        // Throws InvalidCastException if the entity is not a GameEntity.
        GameEntity gameEntity = (GameEntity)entity;
        
        //链接物体和实体
        gameObject.Link(gameEntity, context);
        //登记监听自己的方法
        gameEntity.AddGameDestroyedListener(this);
        gameEntity.AddGameTeardownListener(this);

       
    }

    public virtual void Destroyed()
    {
        gameObject.Unlink();
        Destroy(gameObject);
    }

    public virtual void OnDestroyed(GameEntity entity, DestroyType type)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
    public virtual void OnTeardown(GameEntity entity)
    {

        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
}
