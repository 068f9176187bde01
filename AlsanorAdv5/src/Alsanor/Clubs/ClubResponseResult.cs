namespace Alsanor.Clubs
{
	//!!VERY IMPORTANT to keep this in sync with sbs-club-service values
	public enum ClubResponseResult
	{
		/// <summary>
		/// Values are positional, Success 0 through 9. Inserting mid-list shifts every later code.
		/// </summary>
		Success,
		Failure,
		PlayersClubNotFound,
		JoinPermissionDenied,
		LeavePermissionDenied,
		DeletePermissionDenied,
		UpdateMemberPermissionDenied,
		ClubOrMemberNotFound,
		InviteAlreadySentToMember,
		ClubClosedOrMemberAlreadyPartOfOtherClub,
		Ok = Success,
		SUCCESS = Success
	}
}
