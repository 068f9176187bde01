/*
 * Two string constants that tell a club join invitation apart from a join request.
 */
namespace Alsanor.Clubs 
{
	public static class InvitationType {
		public const string Invitation = "join_invitation";
		public const string Request = "join_request";
	}
}
