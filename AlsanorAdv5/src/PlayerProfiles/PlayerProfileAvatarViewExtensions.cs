/*
 * Switches an avatar view between a loaded picture and the default image. Both paths tint the
 * mask's Image with the user's avatar color and hide the spinner.
 */
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.PlayerProfiles
{
	public static class PlayerProfileAvatarViewExtensions
	{
		public static void SetupImage(this PlayerProfileAvatarView view, ISocialUser user, SocialUserSprite userSprite)
		{
			var texture = userSprite.Sprite;
			// A result without a sprite is shown as the default image.
			if (texture == null)
			{
				view.SetupDefaultImage(user);
				return;
			}
				
			// Small images go into FacebookImage under the mask. Other images use AvatarImage,
			// sized by PlayerProfileAvatarUtil.
			view.Mask.enabled = userSprite.ShouldUseSmallImage;
			view.AvatarImage.enabled = !userSprite.ShouldUseSmallImage;
			view.FacebookImage.enabled = userSprite.ShouldUseSmallImage;

			if (userSprite.ShouldUseSmallImage)
			{
				view.FacebookImage.sprite = texture;
			}
			else
			{
				PlayerProfileAvatarUtil.SetAvatarImage(view.AvatarImage, texture);
			}
			view.SetAvatarColor(user);

			view.Spinner.SetActive(false);
		}

		public static void SetupDefaultImage(this PlayerProfileAvatarView view, ISocialUser user)
		{
			view.Spinner.SetActive(false);
			view.AvatarImage.enabled = false;
			view.FacebookImage.enabled = true;
			view.FacebookImage.sprite = view.DefaultImage;
			view.Mask.enabled = true;

			view.SetAvatarColor(user);
		}

		private static void SetAvatarColor(this PlayerProfileAvatarView view, ISocialUser user)
		{
			// The tint is applied to the Image on the mask's GameObject, not to either avatar
			// image.
			var image = view.Mask.GetComponent<Image>();
			image.color = user.GetAvatarColor();
		}
	}
}
