/*
 * Keeps sprites loaded from asset bundles, looked up by sprite name. Register loads all sprites of
 * a bundle once per bundle name. A sprite from a later bundle replaces an earlier one with the
 * same name and logs that. GetSprite logs an error and returns null for an unknown name. The
 * constants are sprite names callers pass to GetSprite.
 */
using System.Collections.Generic;
using NLog;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public class SeasonalSpriteRegistry
	{
		public const string DecoEdge = "deco_edge";
		public const string SeasonalIconFilled = "seasonal_icon_filled";
		public const string SeasonalIconShop = "seasonal_icon_shop";
		public const string SeasonalUIBackground = "seasonal_ui_background_sliced";
		public const string SeasonalUICenterpiece = "seasonal_ui_centerpiece";
		
		private readonly Log Log = Log.Logger<SeasonalSpriteRegistry>();

		private HashSet<string> loadedAssetBundleNames = new HashSet<string>();
		private Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();

		public void Register(AssetBundle bundle)
		{
			// A bundle name seen before is skipped, so registering the same bundle twice loads its
			// sprites only once.
			if (loadedAssetBundleNames.Contains(bundle.name)) return;
			Sprite[] allSprites = bundle.LoadAllAssets<Sprite>();
			AddSprites(allSprites);
			loadedAssetBundleNames.Add(bundle.name);
		}

		private void AddSprites(Sprite[] sprites)
		{
			foreach (Sprite sprite in sprites)
			{
				if (IsSpriteLoaded(sprite.name))
				{
					Log.Info("Overwrite sprite '{0}'", sprite.name);
					loadedSprites[sprite.name] = sprite;
				} else 
				{
					loadedSprites.Add(sprite.name, sprite);
				}
			}
		}

		public bool IsSpriteLoaded(string spriteName)
		{
			return loadedSprites.ContainsKey(spriteName);
		}

		public Sprite GetSprite(string spriteName)
		{
			Sprite resultSprite = null;
			if (!loadedSprites.TryGetValue(spriteName, out resultSprite))
				Log.Error("Could not get sprite with name: " + spriteName);
			return resultSprite;
		}
	}
}
