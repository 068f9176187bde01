/*
 * Sizes and places an Image to match a sprite, with the sprite's own pivot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.PlayerProfiles
{
	public static class PlayerProfileAvatarUtil
	{
		public static void SetAvatarImage(Image image, Sprite sprite)
		{
			if (sprite == null)
				return;

			// Example: a 200×100 pixel sprite at 100 pixels per unit gives a size of 2×1; a pivot
			// at (100, 50) becomes (0.5, 0.5).
			image.rectTransform.sizeDelta = new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
			image.rectTransform.pivot = new Vector2(sprite.pivot.x / sprite.rect.width, sprite.pivot.y / sprite.rect.height);
			image.rectTransform.anchoredPosition = new Vector2(0, 0);
			image.sprite = sprite;
		}
	}
}
