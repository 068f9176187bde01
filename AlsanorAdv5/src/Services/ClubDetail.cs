/*
 * Wraps a club response and exposes its fields read-only: name, status and members come from the
 * response, meeting times, time zone, language and avatar from its Data.
 */
using System.Linq;
using System.Collections.Generic;
using Alsanor.Clubs;

namespace Alsanor.Adv5.Services
{
	public class ClubDetail
	{
		/// <summary>
		/// Not filled from the response; ClubDetailsService reads it to refuse joining and to pick
		/// the type label.
		/// </summary>
		public bool IsPrivateClub;
		readonly ClubResponse<ClubDetailMetadata> club;

		public ClubDetail (ClubResponse<ClubDetailMetadata> club)
		{
			this.club = club;
			// Stamps every member with this club's id at construction, so members handed on later
			// carry it.
			this.club.Members.ForEach (member => member.ClubId = club.Id);
		}

		public string Id {
			get { return club.Id; }
		}

		public string Name {
			get { return club.Name; }
		}

		public string Description {
			get { return club.Description; }
		}

		public string Status {
			get { return club.Status; }
		}

		public int MembersCount {
			get { return club.Members.Count; }
		}

		/// <summary>
		/// Builds a new list of user ids on every call.
		/// </summary>
		public List<string> MemberIds {
			get { return club.Members.Select (m => m.UserId).ToList (); }
		}

		/// <summary>
		/// Returns the response's own list, so changes to it show up here and in MembersCount.
		/// </summary>
		public List<ClubMember> Members {
			get { return club.Members; }
		}

		public ClubAvatarId AvatarId {
			get { return club.Data.AvatarId; }
		}

		public int MeetingTimeInHours {
			get { return club.Data.MeetingTime; }
		}

		public int MeetingTimeInHoursUtc {
			get { return club.Data.MeetingTimeUtc; }
		}

		public string TimeZone {
			get { return club.Data.TimeZone; }
		}

		public string Language {
			get { return club.Data.Language; }
		}

		public ClubResponseResult Result {
			get { return club.Result; }
		}
	}
}
