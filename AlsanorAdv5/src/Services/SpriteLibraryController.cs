using System.Linq;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	/// <summary>
	/// Finds sprites by name in one sprite library, as SpriteLibraryService does for the game's
	/// shared library; a subclass names the sprites of its own kind.
	/// </summary>
	public class SpriteLibraryController
	{
		protected SpriteLibrary library;

		public SpriteLibraryController(SpriteLibrary library)
		{
			this.library = library;
		}

		/// <summary>
		/// The library's first sprite of that name, or null.
		/// </summary>
		public Sprite GetSprite(string spriteName)
		{
			return library.Sprites.FirstOrDefault(sprite => sprite.name == spriteName);
		}
	}
}
