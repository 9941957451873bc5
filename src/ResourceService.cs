/*
 * Instantiates battle prefabs from BattleResource and links their IView to an entity. The
 * constructor takes the parent transforms from the GameController: LoadAsset always uses the
 * controller's parent, while LoadMainAsset picks a container by entity kind. Both log the asset
 * name on any failure and rethrow the exception.
 */
using System;
using Entitas;
using GameFramework;
using static GameSlash.GameBattleResource;
using UnityEngine;


public class ResourceService : IResourceService
{
    private Transform _parent;
	private Transform _mainContaier;
    private Transform _obstacleInShape;
    private Transform _edgeInShape;
    private Transform _rewardInShape;
    private Transform _dartInShape;
    public ResourceService(GameController controller)
    {
        _parent = controller.gameObject.transform.parent;
        _mainContaier = controller.ShapeContainer;
        _obstacleInShape = controller.ObstacleInShape;
        _edgeInShape = controller.EdgeInShape;
        _dartInShape = controller.DartInShape;
        _rewardInShape = controller.RewardInShape;
    }


    public void LoadAsset(IContext context, IEntity entity, string value)
    {
        UnityEngine.Object resource = BattleResource.GetAsset(value);
        try
        {
            // GetComponent returning null makes Link throw, and that exception lands in the catch.
            IView view = ((GameObject)GameObject.Instantiate(resource, _parent)).GetComponent<IView>();
            view.Link(entity, context);
        }
        catch (Exception)
        {
            Log.Error("load falied asset : {0}", value);
            throw;
        }

    }


    public void LoadMainAsset(IContext context, IEntity entity, string value)
    {
        UnityEngine.Object resource = BattleResource.GetAsset(value);
        // The explicit cast yields null only for a null entity; any other type that is not a
        // GameEntity throws InvalidCastException here, outside the try.
        GameEntity gameEntity = (GameEntity)entity;
        if (gameEntity == null)
        {
            Log.Error("load falied asset : {0}", value);
            return;
        }
            
        try
        {
            IView view;
            // Order decides the container: main shape first, then edge obstacles, then Bind
            // obstacles, darts and rewards, else the shared parent; an edge obstacle that also has
            // Bind goes to the edge container.
            if (gameEntity.isMainInfo)
            {
                view = ((GameObject)GameObject.Instantiate(resource, _mainContaier)).GetComponent<IView>();
            }
            else if (gameEntity.hasObstacleInfo && gameEntity.obstacleInfo.Info.Type == ObstacleType.EdgeObstacle)
            {
                view = ((GameObject)GameObject.Instantiate(resource, _edgeInShape)).GetComponent<IView>();
            }
            else if (gameEntity.hasObstacleInfo && gameEntity.obstacleInfo.Info.Bind)
            {
                view = ((GameObject)GameObject.Instantiate(resource, _obstacleInShape)).GetComponent<IView>();
            }
            else if (gameEntity.hasDartInfo)
            {
                view = ((GameObject)GameObject.Instantiate(resource, _dartInShape)).GetComponent<IView>();
            }
            else if (gameEntity.hasRewardInfo)
            {
                view = ((GameObject)GameObject.Instantiate(resource, _rewardInShape)).GetComponent<IView>();
            }
            else
            {
                view = ((GameObject)GameObject.Instantiate(resource, _parent)).GetComponent<IView>();
            }
            view.Link(entity, context);
        }
        catch (Exception)
        {
            Log.Error("load falied asset : {0}", value);
            throw;
        }
    }

}
