/*
 * Builds the social-user objects shown to the player. The local user is injected directly, and the
 * cafe user is injected and yielded at once. Peer-group and tutorial users go through an async
 * chain: an avatar file path is resolved to a URL through AssetBundleService, then
 * InjectionService.CreateAndInject builds the user type from the id, name and URL.
 * SocialUserSprite carries a loaded sprite together with a flag telling the view whether to use
 * the small-image layout.
 */
using System.Collections.Generic;
using System.IO;
using NLog;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using System;

namespace Alsanor.Adv5.Services
{
	public class SocialUserFactory
	{
		[Inject]
		public AssetBundleService AssetBundleService { private get; set; }

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		private readonly Log Log = Log.Logger<SocialUserFactory>();
		/// <summary>
		/// The avatar name always used for the tutorial user.
		/// </summary>
		private const string TutorialAvatar = "jack";

		/// <summary>
		/// The avatar name fills {0}: avatarId 2 picks "bobby" and gives
		/// "character_avatars/bobby.png".
		/// </summary>
		private readonly string PeerAvatarPath = "character_avatars/{0}.png";
		/// <summary>
		/// avatarId indexes this list directly, so reordering it changes which avatar an existing
		/// id maps to.
		/// </summary>
		private readonly List<string> PeerAvatars = new List<string>
		{
			"amelia",
			"bartender",
			"bobby",
			"claire",
			"eddie",
			"franny",
			"harry",
			"headmisstress",
			"jack",
			"julian",
			"mrstalbot",
			"mrtalbot",
			"sam",
			"stella",
			"viola",
			"virginia"
		};

		public int PeerAvatarsCount
		{
			get
			{
				return PeerAvatars.Count;
			}
		}

		/// <summary>
		/// Sets the exclusive upper bound for the random index in GenerateAPGName.
		/// </summary>
		public virtual int PeerNamesCount {
			get {
				return ConstantsConfigService.AnonymousPeerGroupConfig.AvailablePeerNames;
			}
		}

		public LocalSocialUser CreateLocalUser()
		{
			// The local user needs no avatar lookup, so it is built synchronously.
			return InjectionService.Inject(new LocalSocialUser());
		}

		/// <summary>
		/// avatarId must be less than PeerAvatarsCount or the list index throws.
		/// </summary>
		public IEnumerator<PeerGroupUser> CreatePeerGroupUser(string sbsUserId, int avatarId, int nameId)
		{
			// nameId goes to the localisation service unchecked.
			return CreateSocialUser<PeerGroupUser>(sbsUserId, GetPeerAvatarPath(avatarId), GetPeerName(nameId));
		}

		public IEnumerator<TutorialUser> CreateTutorialUser()
		{
			var sbsId = GetTutorialNpcSbsId();
			return CreateSocialUser<TutorialUser>(sbsId, GetPeerAvatarPath(TutorialAvatar), string.Empty);
		}

		public IEnumerator<CafeUser> CreateCafeUser(string sbsId)
		{
			var user = new CafeUser(sbsId);
			// Yield wraps the ready user so callers get the same enumerator shape as the async
			// creators.
			return Alsanor.Coroutines.Coroutines.Yield(InjectionService.Inject(user));
		}

		public static string GetTutorialNpcSbsId()
		{
			string sbsId = "5mor7jebachu"; //Live
			// The two checks are independent; any other environment keeps the default id.
			AppEnvironment environment = AppEnvironment.GetCurrent();
			if (environment == AppEnvironment.Staging) {
				sbsId = "5pndzux7exgf";
			}
			if (environment == AppEnvironment.CI) {
				sbsId = "m4br777vpmtq";
			}
			return sbsId;
		}

		/// <summary>
		/// Seeds from the id's hash, so the same id gets the same name within a run; string hash
		/// codes can differ between runtimes.
		/// </summary>
		public string GenerateAPGName (string uniqueId) {
			System.Random r = new System.Random (uniqueId.GetHashCode ());
			// Next(0, n) returns 0 to n-1; with a count of 0 it returns 0.
			int nameIndex = r.Next (0, PeerNamesCount);

			return LocalisationService.GetPeerGroupName (nameIndex);
		}

		/// <summary>
		/// A failed avatar lookup resolves to an empty URL, so user creation goes on with no
		/// picture.
		/// </summary>
		private IEnumerator<T> CreateSocialUser<T>(string sbsUserId, string avatar, string name) where T : ISocialUser
		{
			return GetPeerAvatarUrl(avatar)
				.ContinueWith(url => InjectionService.CreateAndInject<T>(typeof(T), sbsUserId, name, url.Value));
		}

		private IEnumerator<OptionalResult<string>> GetPeerAvatarUrl(string avatar)
		{
			// Catch turns any lookup failure into a logged warning instead of failing creation.
			return AssetBundleService
				.GetUrlForAsset(avatar)
				.Catch(e => HandleMissingAvatar(avatar));
		}

		private OptionalResult<string> HandleMissingAvatar(string avatar)
		{
			Log.Warn("cannot find avatar {0}", avatar);
			// Returns a present empty string rather than None, so url.Value in CreateSocialUser
			// can be read without a missing-value case.
			return OptionalResult.Create (string.Empty);
		}

		private string GetPeerAvatarPath(int index)
		{
			return GetPeerAvatarPath(PeerAvatars[index]);
		}

		private string GetPeerAvatarPath(string name)
		{
			return string.Format(PeerAvatarPath, name);
		}

		private string GetPeerName(int index)
		{
			return LocalisationService.GetPeerGroupName(index);
		}
	}

	public class SocialUserSprite {
		public SocialUserSprite(Sprite sprite, bool shouldUseSmallImage) {
			Sprite = sprite;
			ShouldUseSmallImage = shouldUseSmallImage;
		}

		public Sprite Sprite {
			get;
			private set;
		}

		public bool ShouldUseSmallImage {
			get;
			private set;
		}
	}
}
