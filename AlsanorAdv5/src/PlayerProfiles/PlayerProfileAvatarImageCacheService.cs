/*
 * Keeps avatar sprites in memory by string key; a later Cache call with the same key replaces the
 * earlier sprite.
 */
using System.Collections.Generic;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class PlayerProfileAvatarImageCacheService
	{
		private Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

		public void Cache(string key, Sprite sprite)
		{
			cache[key] = sprite;
		}

		public OptionalResult<Sprite> GetSprite(string key)
		{
			Sprite sprite;
			cache.TryGetValue(key, out sprite);
			// On a miss, TryGetValue leaves sprite at its default, and that value is what gets
			// wrapped.
			return OptionalResult.Create(sprite);
		}
	}
}
