/*
 * Base for the other player types shown in social features. Subclasses supply a name and a picture
 * URL. This class adds report blocking, the name-display setting, avatar colour, cached pictures
 * and per-chapter high scores. Profile and chapter data are attached after construction through
 * SetProfileState and AddChapterState. Until a profile is attached, several lookups use the local
 * player's own profile state instead.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Utilities;
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	[Serializable]
	public abstract class RemoteSocialUser : ISocialUser
	{
		[Inject]
		public SocialImageService SocialImageService { protected get; set; }

		[Inject]
		public AssetBundleService AssetBundleService { protected get; set; }

        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { protected get; set; }

		[Inject]
		public PlayerProfilesConfigService PlayerProfilesConfigService { protected get; set; }

		[Inject]
		public LocalisationService LocalisationService { protected get; set; }

		[Inject]
		public SettingsStateService SettingsStateService { protected get; set; }

		[SerializeField]
		protected string id;

		/// <summary>
		/// Null until SetProfileState runs; GetJuneLevel and GetClientVersion read it without a
		/// check, so they need a profile attached first.
		/// </summary>
		protected ProfileState profileState;
		protected string fallbackName = string.Empty;
		protected SocialUserSprite socialUserSprite;
		/// <summary>
		/// Keyed by chapter id; each chapter's Highscores array is indexed by scene number minus
		/// one.
		/// </summary>
		private Dictionary<string, ChapterState> chapterStates = new Dictionary<string, ChapterState>();

		string sbsUserId;
		int visitCount;

		protected abstract string GetNameInternal();
		protected abstract string GetPictureUrl();

		public string GetSocialId()
		{
			return id;
		}

		public string GetSbsUserId()
		{
			return sbsUserId;
		}

		public void SetFallbackName(string name) {
			fallbackName = name;
		}

		public void SetSbsUserId(string sbsUserId) {
			this.sbsUserId = sbsUserId;
		}

		/// <summary>
		/// A reported user shows the blocked text whatever the settings say. Otherwise the subclass
		/// name is shown only when player names are enabled, and the APG name is shown when they
		/// are not.
		/// </summary>
		public virtual string GetName()
		{
			if (HasBeenReported())
			{
				return LocalisationService.GetText("profile.blocked_name");
			}
			else if (SettingsStateService.ShouldDisplayPlayerNames())
			{
				return GetNameInternal ();
			}

			return GetAPGName ();
		}

		/// <summary>
		/// Takes the APG name from the attached profile, or from the local player's state when none
		/// is attached, and falls back to the name given to SetFallbackName when that is empty.
		/// </summary>
		protected string GetAPGName()
		{
			var juneProfile = profileState != null ? profileState.PlayerProfileState : PlayerProfileStateService.State;
			if (juneProfile != null && !juneProfile.APGName.IsNullOrEmpty()) {
				return juneProfile.APGName;
			}

			return this.fallbackName;
		}

		public Color GetAvatarColor()
		{
			int avatarId = profileState != null ? profileState.PlayerProfileState.AvatarId : PlayerProfileStateService.State.AvatarId;
			return PlayerProfilesConfigService.GetColorForAvatarId(avatarId);
		}

		public void ClearPictureCache()
		{
			socialUserSprite = null;
		}

		public virtual IEnumerator<SocialUserSprite> GetPicture()
		{
			// A cached sprite is returned at once; only the avatar-asset path below stores its
			// result in the cache.
			if (socialUserSprite != null) {
				return Alsanor.Coroutines.Coroutines.Yield(socialUserSprite);
			}

			var state = profileState == null ? null : profileState.PlayerProfileState;
			if (state != null) {
				return AssetBundleService
					.LoadAssetAsync<Sprite>(state.AssetBundleName(), state.AssetName())
					.ContinueWith(sprite => {
						socialUserSprite = new SocialUserSprite(sprite, false);
						return socialUserSprite;
					});
			}
			else {
				return LoadSquaredImage();
			}
		}

		public int GetJuneLevel()
		{
			return profileState.JuneLevel;
		}

		public SemVersion GetClientVersion()
		{
			return SemVersion.Parse(profileState.Version);
		}

		public void SetProfileState(ProfileState state)
		{
			profileState = state;
		}

		public void AddChapterState(ChapterState state)
		{
			// Dictionary.Add throws if a chapter with the same id was already added.
			chapterStates.Add(state.Id, state);
		}

		public bool HasValidProfile()
		{
			return profileState != null;
		}

		public virtual long GetHighScore(string chapterId, int sceneNumber)
		{
			// Scene numbers start at 1, so scene 3 reads Highscores[2]; chapters that were never
			// added report 0.
			return chapterStates.ContainsKey (chapterId) ? chapterStates [chapterId].Highscores [sceneNumber - 1] : 0;
		}

		public virtual bool CanViewProfile()
		{
			return true;
		}

		public bool HasBeenReported()
		{
            return PlayerProfileStateService.IsRemoteUserReported(sbsUserId);
		}

		public OptionalResult<string> GetClubName() {
			PlayerProfileState playerProfileState = profileState != null ? profileState.PlayerProfileState : PlayerProfileStateService.State;
			return string.IsNullOrEmpty(playerProfileState.ClubName) ? OptionalResult<string>.None : playerProfileState.ClubName;
		}

		protected string TryToGetJuneName()
		{
			var juneProfile = profileState != null ? profileState.PlayerProfileState : PlayerProfileStateService.State;
			if (juneProfile == null) {
				return null;
			}

			return !string.IsNullOrEmpty(juneProfile.JuneName) ? juneProfile.JuneName : null;
		}

		protected IEnumerator<SocialUserSprite> LoadSquaredImage()
		{
			var url = GetPictureUrl();
			// With no URL, a sprite holding a null image is produced, so callers still get one
			// result.
			if (string.IsNullOrEmpty(url))
			{
				return Alsanor.Coroutines.Coroutines.Yield(new SocialUserSprite(null, true));
			}

			// An image already loaded for this URL is reused without a new request.
			var cachedPicture = SocialImageService.GetCachedImage(url);
			if (cachedPicture != null)
			{
				return Alsanor.Coroutines.Coroutines.Yield(new SocialUserSprite(cachedPicture, true));
			}

			return SocialImageService.LoadPicture(url)
				.ContinueWith(sprite => new SocialUserSprite(sprite, true));
		}
	}
}
