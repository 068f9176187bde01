/*
 * Lowercase string constants for the three member tiers of a club.
 */
namespace Alsanor.Clubs
{
	public static class Tier {
		public const string Admin = "admin";
		public const string Moderator = "moderator";
		public const string Member = "member";
	}
}
