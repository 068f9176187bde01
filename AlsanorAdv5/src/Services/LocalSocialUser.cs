/*
 * Represents the player on this device, reading from injected local services rather than
 * downloaded profile data. Ids come from the SBS login, while level, scores and version come from
 * local state and config. The picture is fetched once and cached until ClearPictureCache; a
 * logged-in Facebook user's picture is preferred over the profile's avatar asset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Coroutines;
using Alsanor.Core;
using Alsanor.Core.Utilities;

namespace Alsanor.Adv5.Services
{
	public class LocalSocialUser : ISocialUser
	{
		[Inject]
		public IFacebookService FacebookService { private get; set; }

		[Inject]
		public ClientConfigService ClientConfigService { private get; set; }

		[Inject]
		public FlowerStateService FlowerStateService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject]
		public PlayerProfilesConfigService PlayerProfilesConfigService { private get; set; }

		[Inject]
		public AssetBundleService AssetBundleService { private get; set; }

		/// <summary>
		/// Cache shared by both picture paths; null means the next GetPicture loads the picture
		/// again.
		/// </summary>
		private SocialUserSprite socialUserSprite;

		public string GetSocialId()
		{
			return GetSbsUserId();
		}

		public string GetSbsUserId()
		{
			return Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
		}

		public string GetName()
		{
			var playerProfileState = PlayerProfileStateService.State;
			return playerProfileState.JuneName;
		}

		public Color GetAvatarColor()
		{
			return PlayerProfilesConfigService.GetColorForAvatarId(PlayerProfileStateService.State.AvatarId);
		}

		public void ClearPictureCache()
		{
			socialUserSprite = null;
		}

		public IEnumerator<SocialUserSprite> GetPicture()
		{
			if (socialUserSprite != null)
			{
				return Alsanor.Coroutines.Coroutines.Yield(socialUserSprite);
			}

			// The Facebook user's sprite is cached exactly as it is returned, flags included.
			if (FacebookService.IsLoggedIn())
			{
				return FacebookService.User.GetPicture()
					.ContinueWith(sprite =>
					{
						socialUserSprite = sprite;
						return socialUserSprite;
					});
			}

			// Without a Facebook login, the avatar asset named by the local profile is loaded.
			var state = PlayerProfileStateService.State;
			return AssetBundleService
				.LoadAssetAsync<Sprite>(state.AssetBundleName(), state.AssetName())
				.ContinueWith(sprite =>
				{
					socialUserSprite = new SocialUserSprite(sprite, false);
					return socialUserSprite;
				});
		}

		public int GetJuneLevel()
		{
			return FlowerStateService.GetJuneLevel();
		}

		public SemVersion GetClientVersion()
		{
			return new SemVersion(ClientConfigService.LocalVersion);
		}

		public long GetHighScore(string chapterId, int sceneNumber)
		{
			var scene = SceneStateService.GetScene(chapterId, sceneNumber);
			// A scene with no saved state counts as a score of 0.
			return scene == null ? 0 : scene.Highscore;
		}

		public bool CanViewProfile()
		{
			return true;
		}

		public bool HasBeenReported()
		{
			return false;
		}

		public OptionalResult<string> GetClubName()
		{
			// An empty or null club name yields None rather than an empty string.
			return string.IsNullOrEmpty(PlayerProfileStateService.State.ClubName) ? OptionalResult<string>.None : PlayerProfileStateService.State.ClubName;
		}
	}
}
