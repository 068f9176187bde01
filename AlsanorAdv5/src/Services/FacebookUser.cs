/*
 * A deserialized Facebook friend whose name and picture prefer the player's in-game profile. The
 * June name wins over the Facebook first name. The bundled avatar wins over the Facebook photo
 * unless the profile asks for the Facebook image and a URL exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Coroutines;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
	[System.Serializable]
	public class FacebookUser : RemoteSocialUser
	{
		private const int MaxChars = 15;

		[SerializeField]
		private string name;
		[SerializeField]
		private string first_name;
		[SerializeField]
		private CurrencyInfo currency = new CurrencyInfo();
		[SerializeField]
		private Picture picture;

		public string Currency
		{
			get
			{
				return currency.UserCurrency;
			}
		}

		public string GetFullFacebookName()
		{
			return GetFacebookName(name);
		}

		protected override string GetNameInternal()
		{
			return TryToGetJuneName() ?? GetFirstFacebookName();
		}

		public override IEnumerator<SocialUserSprite> GetPicture()
		{
			var url = GetPictureUrl();
			// Without an attached profile, the local player's own state is used instead.
			var juneProfile = profileState == null ? PlayerProfileStateService.State : profileState.PlayerProfileState;
			if (juneProfile != null)
			{
				var shouldLoadFacebookImage = juneProfile.UseFacebookImage && !string.IsNullOrEmpty(url);
				if (!shouldLoadFacebookImage) {
					return AssetBundleService
						.LoadAssetAsync<Sprite>(juneProfile.AssetBundleName(), juneProfile.AssetName())
						.ContinueWith(
							sprite => {
								return new SocialUserSprite(sprite, false);
							});
				}
			}

			// Reached when no profile state exists, or when the Facebook image is wanted and a URL
			// is present; unlike the base version, nothing is cached here.
			return LoadSquaredImage();
		}

		protected override string GetPictureUrl()
		{
			return picture.Url;
		}

		string GetFirstFacebookName()
		{
			return GetFacebookName(first_name);
		}

		private string GetFacebookName(string name)
		{
			// An empty name falls back to the default player name when this user is the logged-in
			// SBS user, and to a generic fallback text otherwise.
			if(string.IsNullOrEmpty(name))
				return GetSbsUserId() == Authentication.GetUserContext().user_id
					? LocalisationService.GetText("popup.highscore.playerdefaultname")
					: LocalisationService.GetText("profile.fallback_fbname");
			// A 20-character name becomes its first 15 characters plus "...", 18 characters in
			// all.
			return name.Length > MaxChars ? name.Substring(0, MaxChars) + "..." : name;
		}
		
		[System.Serializable]
		class Picture
		{
			[SerializeField]
			PictureData data;

			[System.Serializable]
			class PictureData
			{
				[SerializeField]
				public string url;
			}

			public string Url {
				get { return data.url; }
			}
		}

		[System.Serializable]
		class CurrencyInfo
		{
			[SerializeField]
			private string user_currency;

			public string UserCurrency
			{
				get
				{
					return user_currency;
				}
			}
		}
	}
}
