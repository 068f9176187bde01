/*
 * Unity component whose serialized Sprites list SpriteLibraryService.Init turns into a name
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class SpriteLibrary : MonoBehaviour
	{
		public List<Sprite> Sprites = new List<Sprite>();
	}
}
