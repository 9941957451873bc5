/*
 * Loads a view for every entity that gains an Asset component in the game, render or game-info
 * context, passing the context and the asset name to the resource service.
 */
using System.Collections.Generic;
using Entitas;

public class LoadAssetSystem : MultiReactiveSystem<IViewEntity, Contexts>, IInitializeSystem
{
    readonly Contexts _contexts;
    readonly IResourceService _resourceService;

    public LoadAssetSystem(Contexts contexts, IResourceService resourceService) : base(contexts)
    {
        _contexts = contexts;
        _resourceService = resourceService;
    }

    public void Initialize()
    {
    }

    protected override void Execute(List<IViewEntity> entities)
    {
        foreach (IViewEntity entity in entities)
        {

            // The source context is told apart by its name; game entities go through
            // LoadMainAsset, the other two through LoadAsset.
            if (entity.contextInfo.name == _contexts.render.contextInfo.name)
            {
                _resourceService.LoadAsset(_contexts.render, entity, entity.asset.AssetName);
            }
            else if (entity.contextInfo.name == _contexts.game.contextInfo.name)
            {
                _resourceService.LoadMainAsset(_contexts.game, entity, entity.asset.AssetName);
            }
            else if (entity.contextInfo.name == _contexts.gameInfo.contextInfo.name)
            {
                _resourceService.LoadAsset(_contexts.gameInfo, entity, entity.asset.AssetName);
            }
        }
    }

    protected override bool Filter(IViewEntity entity)
    {
        // Entities that lost Asset after being collected are skipped.
        return entity.hasAsset;
    }

    protected override ICollector[] GetTrigger(Contexts contexts)
    {
        // Each collector reacts to Asset being added, the default for CreateCollector.
        return new[]
        {
            contexts.game.CreateCollector(GameMatcher.Asset),
            contexts.render.CreateCollector(RenderMatcher.Asset),
            contexts.gameInfo.CreateCollector(GameInfoMatcher.Asset)
        };
    }
}
