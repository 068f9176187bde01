/*
 * Club member shown as a remote social user whose name and picture come from stored player profile
 * state rather than a picture URL, and whose profile cannot be viewed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services {
	public class ClubUser : RemoteSocialUser {

		public ClubUser () {}

		public override IEnumerator<SocialUserSprite> GetPicture() {
			PlayerProfileState state = profileState.PlayerProfileState;
			return AssetBundleService.LoadAssetAsync<Sprite>(state.AssetBundleName (), state.AssetName ())
				.ContinueWith <Sprite, SocialUserSprite>(sprite => {
					// The loaded sprite is kept in socialUserSprite before being returned.
					socialUserSprite = new SocialUserSprite(sprite, false);
					return socialUserSprite;
				}
			);
		}

		protected override string GetNameInternal() {
			return profileState.PlayerProfileState.JuneName;
		}

		protected override string GetPictureUrl() {
			return string.Empty;
		}

		public override bool CanViewProfile() {
			return false;
		}
	}
}
