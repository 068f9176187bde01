/*
 * Serves sprites by name. Init indexes a SpriteLibrary's sprites by their names, and GetSprite
 * must come after Init; it returns null for any name not found.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class SpriteLibraryService
	{
		Dictionary<string, Sprite> sprites;

		public void Init(SpriteLibrary library)
		{
			this.sprites = library.Sprites.ToDistinctDictionary(sprite => sprite.name, sprite => sprite);
		}

		public Sprite GetSprite(string spriteName)
		{
			Sprite sprite = null;
			sprites.TryGetValue(spriteName, out sprite);
			return sprite;
		}
	}
}
