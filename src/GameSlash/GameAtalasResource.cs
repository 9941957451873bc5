/*
 * Keeps one shared registry of sprite atlases keyed by asset name and serves sprites from them.
 * Adding a name that is already present logs an error and keeps the first atlas. Lookups pass the
 * atlas name through Utility.Asset.GetAtlasAsset before searching, so atlases must be registered
 * under that mapped name; an unknown atlas returns null.
 */
using System.Collections.Generic;
using Game.GameFramework.Extensions.Resource;
using UnityEngine;
using GameFramework;

namespace GameSlash
{
    public class GameAtalasResource
    {
        public static GameAtalasResource Instance = new GameAtalasResource();

        private static GameAtalasResource instance;

        Dictionary<string, SpriteSheetPack> AtlasPacks;

        private GameAtalasResource()
        {
            AtlasPacks = new Dictionary<string, SpriteSheetPack>();
        }

        public void AddAtlas(string assetName, SpriteSheetPack atlas)
        {
            if (!AtlasPacks.ContainsKey(assetName))
            {
                AtlasPacks.Add(assetName, atlas);
            }
            else
            {
                Log.Error("Atlas {0} is Exists", assetName);
            }
        }

        public Sprite GetSprite(string atlasName, string spriteName)
        {
            string atlases = Utility.Asset.GetAtlasAsset(atlasName);
            if (AtlasPacks.ContainsKey(atlases))
            {
                return AtlasPacks[atlases].GetSpriteByName(spriteName);
            }
            return null;
        }
    }
}
