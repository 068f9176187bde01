/*
 * Four lowercase string constants for an invitation's status; because they are const, their values
 * are compiled into every caller.
 */
namespace Alsanor.Clubs 
{
	public static class InvitationStatus {
		public const string Pending = "pending";
		public const string Accepted = "accepted";
		public const string Rejected = "rejected";
		public const string Deleted = "deleted";
	}
}
