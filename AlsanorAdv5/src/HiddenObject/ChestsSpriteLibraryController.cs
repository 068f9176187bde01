/*
 * Chest sprite lookup: maps a chest's rarity to a sprite name and reads it from a library given
 * through Init.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	public class ChestsSpriteLibraryController : SpriteLibraryController
	{
		/// <summary>
		/// No library exists at construction time, so Init must run before any GetSprite call.
		/// </summary>
		public ChestsSpriteLibraryController() : base(null) {}

		public void Init(SpriteLibrary library) {
			this.library = library;
		}

		public Sprite GetSprite(SceneChestConfig.ChestConfig config)
		{
			return GetSprite(GetSpriteName(config.Rarity));
		}

		public string GetSpriteName(Rarity rarity)
		{
			// A Rarity member named Rare would give "shared_ic_chest_rare".
			return "shared_ic_chest_" + rarity.ToString().ToLower();
		}
	}
	
}
