/*
 * Entity view whose Link, Destroyed, OnDestroyed and OnTeardown overrides each only call the
 * AbstractView version, so it behaves exactly like the base view.
 */
using Entitas;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework.DataTable;
using GameSlash;

public class HourglassView : AbstractView 
{
    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity, context);
    }

    public override void Destroyed()
    {
        base.Destroyed();
    }

    public override void OnDestroyed(GameEntity entity, DestroyType type)
    {
        base.OnDestroyed(entity, type);
    }
    public override void OnTeardown(GameEntity entity)
    {
        base.OnTeardown(entity);
    }
}
