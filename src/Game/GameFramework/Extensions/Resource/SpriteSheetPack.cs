/*
 * A ScriptableObject that stores named sprites in a serialized list and looks them up by name.
 * Both lookups scan the list linearly with List.Find and take the first entry whose Name equals
 * the requested string.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game.GameFramework.Extensions.Resource
{
    /// <summary>
    /// 精灵包
    /// </summary>
    public class SpriteSheetPack : ScriptableObject
    {
        //精灵数组
        public List<SpriteSheetPackInfo> Sprites;

        /// <summary>
        /// 精灵源信息
        /// </summary>
        [Serializable]
        public class SpriteSheetPackInfo
        {
            public string Name;
            public Sprite Sprite;

            public SpriteSheetPackInfo(string name, Sprite sprite)
            {
                Name = name;
                Sprite = sprite;
            }
        }

        /// <summary>
        /// 根据资源名字获取资源
        /// </summary>
        public Sprite GetSpriteByName(string spriteName)
        {
            // string.Equals is ordinal and case-sensitive, so "Hero" does not match "hero"; with
            // duplicate names the earliest entry wins.
            var spriteSheetPackInfo = Sprites.Find(info => info.Name.Equals(spriteName));
            if (spriteSheetPackInfo == null)
            {
                Log.Error("sprite sheet not found name is : {0}",spriteName);
                // A missing name logs an error and yields null, so callers must handle a null
                // Sprite.
                return null;
            }
            return spriteSheetPackInfo.Sprite;
        }

        /// <summary>
        /// 是否包含指定名称的精灵
        /// </summary>
        /// <param name="spriteName">精灵名称</param>
        public bool HasSpriteByName(string spriteName)
        {
            // Same lookup without logging, usable as a probe before GetSpriteByName.
            var spriteSheetPackInfo = Sprites.Find(info => info.Name.Equals(spriteName));
            return spriteSheetPackInfo != null;
        }
    }
}
