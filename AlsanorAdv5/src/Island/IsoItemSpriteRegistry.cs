using System.Collections.Generic;
using System.Linq;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The sprites of the downloaded iso item bundles, by sprite name. An item's sprite is named
    /// after its id ("100-level-2" for a building or landmark at level 2), its shop image adds
    /// "_shop", animation frames add "_anim_" and the frame number, and a connectable item (fences)
    /// adds "_" and the mask of its connected sides.
    /// </summary>
    public class IsoItemSpriteRegistry
    {
        private const string ShopSuffix = "_shop";
        private const string AnimationInfix = "_anim_";

        private readonly Log Log = Log.Logger<IsoItemSpriteRegistry>();
        private readonly HashSet<string> registeredBundles = new HashSet<string>();
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Adds the sprites of a bundle once; a later sprite of the same name replaces the earlier.
        /// </summary>
        public void Register(AssetBundle bundle)
        {
            if (bundle == null || !registeredBundles.Add(bundle.name))
            {
                return;
            }
            foreach (var sprite in bundle.LoadAllAssets<Sprite>())
            {
                sprites[sprite.name] = sprite;
            }
        }

        public bool Contains(IsoItemConfig config)
        {
            return sprites.ContainsKey(SpriteName(config, 1));
        }

        public Sprite GetSprite(string spriteName)
        {
            Sprite sprite;
            if (spriteName != null && sprites.TryGetValue(spriteName, out sprite))
            {
                return sprite;
            }
            Log.Debug("No sprite '{0}' registered", spriteName);
            return null;
        }

        /// <summary>
        /// The item's sprite at its level; for storage the finished look (level at least 1).
        /// </summary>
        public Sprite GetSprite(IsoItemState isoItem, bool forStorage = false)
        {
            var level = forStorage ? Mathf.Max(isoItem.Level, 1) : isoItem.AssetBundleLevel();
            return GetSprite(SpriteName(isoItem.Config, level));
        }

        public Sprite[] GetAnimationFrames(IsoItemState isoItem)
        {
            return GetAnimationFrames(SpriteName(isoItem.Config, isoItem.AssetBundleLevel()));
        }

        public Sprite GetFirstAnimationFrame(IsoItemConfig config)
        {
            return GetAnimationFrames(SpriteName(config, 1)).FirstOrDefault();
        }

        public Sprite GetConnectable(IsoItemConfig config, int connectedSidesMask)
        {
            return GetSprite(config.Id + "_" + connectedSidesMask);
        }

        public Sprite GetShopImage(IsoItemConfig config)
        {
            return GetShopSpriteNothing(config) ?? GetSprite(SpriteName(config, 1));
        }

        /// <summary>
        /// The shop image alone, null when the bundle has none.
        /// </summary>
        public Sprite GetShopSpriteNothing(IsoItemConfig config)
        {
            Sprite sprite;
            return sprites.TryGetValue(config.Id + ShopSuffix, out sprite) ? sprite : null;
        }

        public Sprite GetGroundTile(IsoItemConfig config)
        {
            return string.IsNullOrEmpty(config.GroundTileId) ? null : GetSprite(config.GroundTileId);
        }

        private Sprite[] GetAnimationFrames(string baseName)
        {
            var prefix = baseName + AnimationInfix;
            return sprites
                .Where(pair => pair.Key.StartsWith(prefix))
                .OrderBy(pair => FrameNumber(pair.Key.Substring(prefix.Length)))
                .Select(pair => pair.Value)
                .ToArray();
        }

        private static int FrameNumber(string suffix)
        {
            int frame;
            return int.TryParse(suffix, out frame) ? frame : int.MaxValue;
        }

        private static string SpriteName(IsoItemConfig config, int level)
        {
            if (config == null)
            {
                return null;
            }
            return config.Category == IsoItemCategory.Building || config.Category == IsoItemCategory.Landmark
                ? string.Format("{0}-level-{1}", config.Id, level)
                : config.Id;
        }
    }
}
