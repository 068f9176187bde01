/*
 * Models a remote player known only by an SBS user id. Its name and avatar sprite both come from
 * the attached profile state, so SetProfileState must run before GetName or GetPicture. The empty
 * picture URL leaves it with no web image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Coroutines;


namespace Alsanor.Adv5.Services
{
	public class CafeUser : RemoteSocialUser
	{
		public CafeUser(string sbsUserId)
		{
			SetSbsUserId(sbsUserId);
		}

		protected override string GetNameInternal()
		{
			return profileState.PlayerProfileState.JuneName;
		}

		protected override string GetPictureUrl()
		{
			return string.Empty;
		}

		public override IEnumerator<SocialUserSprite> GetPicture()
		{
			var state = profileState.PlayerProfileState;
			return AssetBundleService
				.LoadAssetAsync<Sprite>(state.AssetBundleName(), state.AssetName())
				.ContinueWith(sprite =>
				{
					socialUserSprite = new SocialUserSprite(sprite, false);
					return socialUserSprite;
				});
		}
	}
}
