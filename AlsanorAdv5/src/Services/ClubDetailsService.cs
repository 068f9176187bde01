/*
 * Derives display values for a club and loads its avatar art. Join checks and member counts use
 * MaxMembers, and text comes from LocalisationService. GetAvatarAssetsAsync loads the club-avatars
 * bundle, caches all its sprites in avatarSprites, then yields GetAvatarAssets. Called on its own
 * before that load, GetAvatarAssets still gives a color but null sprites.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using static Alsanor.Services.SBS;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Clubs;

namespace Alsanor.Adv5.Services
{
	public class ClubDetailsService
	{
		public const int MaxMembers = 15;

		[Inject]
		public AssetBundleService AssetBundleService { private get; set; }

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		[Inject]
		public ClubConfigService ClubConfigService { private get; set; }

		/// <summary>
		/// Starts empty, so early lookups give null sprites rather than throwing.
		/// </summary>
		private Sprite[] avatarSprites = new Sprite[0];

		public OptionalResult<ClubMember> GetPlayersMemberData (ClubDetail club)
		{
			// Matches the signed-in user's id against the members; if none matches, FirstOrDefault
			// yields null.
			return club.Members.FirstOrDefault (member => member.UserId == Authentication.GetUserContext ().user_id);
		}

		public bool CanJoin (ClubDetail clubDetail)
		{
			// A public club with 14 members can be joined; at 15, or when private, it cannot.
			return clubDetail.MembersCount < MaxMembers && !clubDetail.IsPrivateClub;
		}

		public string GetMeetingTimeFormatted (ClubDetail clubDetail)
		{
			// Passes the name "hour" and the meeting hour as format arguments.
			return LocalisationService.GetText ("clubs.meetingtime_format", new object[] { "hour", clubDetail.MeetingTimeInHours });
		}

		public string GetMembersCountFormatted (ClubDetail clubDetails)
		{
			// For example, 7 members gives "7/15".
			return string.Format ("{0}/{1}", clubDetails.MembersCount, MaxMembers);
		}

		public string GetLanguageFormatted (ClubDetail club)
		{
			return club.Language;
		}

		public string GetTypeFormatted (ClubDetail clubDetail)
		{
			return clubDetail.IsPrivateClub ? LocalisationService.GetText ("clubs.type_closed") : LocalisationService.GetText ("clubs.type_open");
		}

		public IEnumerator<ClubAvatarAssets> GetAvatarAssetsAsync (ClubAvatarId avatarId)
		{
			return Alsanor.Coroutines.Coroutines.ContinueWith (
				AssetBundleService.LoadAssetBundle ("clubs/club-avatars", null),
				(AssetBundle bundle) =>
				{
					avatarSprites = bundle.LoadAllAssets <Sprite>();
					return Alsanor.Coroutines.Coroutines.Yield<ClubAvatarAssets> (GetAvatarAssets (avatarId));
				}
			);
		}

		public ClubAvatarAssets GetAvatarAssets (ClubAvatarId avatarId)
		{
			// For FrameId 2 it looks for sprites named club-frame-2 and club-frame-mask-2; a name
			// with no match leaves that sprite null.
			return new ClubAvatarAssets{
				Color = ClubConfigService.GetAvatarColor (avatarId.ColorId),
				Frame = avatarSprites.FirstOrDefault (s => s.name == string.Format ("club-frame-{0}", avatarId.FrameId)),
				FrameMask = avatarSprites.FirstOrDefault (s => s.name == string.Format ("club-frame-mask-{0}", avatarId.FrameId)),
				Logo = avatarSprites.FirstOrDefault (s => s.name == string.Format ("club-avatar-{0}", avatarId.LogoId))
			};
		}
	}
}
