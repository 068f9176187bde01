/*
 * Club permissions as bit flags with one bit per permission, so rights combine with | and are
 * tested with & or HasFlag; None, 0, holds no rights.
 */
using System;

namespace Alsanor.Adv5.Services
{
    [Flags]
    public enum ClubPermission
    {
        None = 0,
        ChangeClubMessage = 1, // 0000 0001
        ChangeClubMeetingTime = 2, // 0000 0010
        ChangeClubsMemberAccess = 4, // 0000 0100
        AcceptDeclineMemberApplication = 8, // 0000 1000
        InviteNewPlayers = 16, // 0001 0000
        PromoteMember = 32, // 0010 0000
        PromoteOfficer = 64, // 0100 0000
        DemoteOfficer = 128, // 1000 0000
        RemoveMember = 256, // 0001 0000 0000
        LeaveClub = 512, // 0010 0000 0000
        ChangeClubIcon = 1024, // 0100 0000 0000
        DeleteClub = 2048, // 1000 0000 0000

        /// <summary>
        /// EditClub is the preset 1 + 2 + 4 + 1024 = 1031, and HasFlag(EditClub) is true only when
        /// all four bits are set.
        /// </summary>
        EditClub = ChangeClubMessage | // 0000 0000 0000 0001
                   ChangeClubMeetingTime | // 0000 0000 0000 0010
                   ChangeClubsMemberAccess | // 0000 0000 0000 0100
                   ChangeClubIcon // 0000 0100 0000 0000
    }
}
