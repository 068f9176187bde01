/*
 * Assigns each tier its set of ClubPermission flags, combined with bitwise OR; HasPermission tests
 * a requested flag against a set with bitwise AND.
 */
using static Alsanor.Adv5.Services.ClubPermission;

namespace Alsanor.Adv5.Services
{
    public class ClubPermissions
    {
        /// <summary>
        /// The admin set holds the promote, demote and DeleteClub flags but not LeaveClub, so
        /// HasPermission returns false when an admin asks to leave.
        /// </summary>
        public static readonly ClubPermission Admin = ChangeClubMessage
                                                      | ChangeClubMeetingTime
                                                      | ChangeClubsMemberAccess
                                                      | AcceptDeclineMemberApplication
                                                      | InviteNewPlayers
                                                      | PromoteMember
                                                      | PromoteOfficer
                                                      | DemoteOfficer
                                                      | RemoveMember
                                                      | ChangeClubIcon
                                                      | DeleteClub;

        /// <summary>
        /// Moderators lack the member and officer promotion, officer demotion and DeleteClub flags
        /// that admins have, but keep LeaveClub.
        /// </summary>
        public static readonly ClubPermission Moderator = ChangeClubMessage
                                                          | ChangeClubMeetingTime
                                                          | ChangeClubsMemberAccess
                                                          | AcceptDeclineMemberApplication
                                                          | InviteNewPlayers
                                                          | RemoveMember
                                                          | LeaveClub
                                                          | ChangeClubIcon;

        /// <summary>
        /// A plain member holds LeaveClub alone.
        /// </summary>
        public static readonly ClubPermission Member = LeaveClub;
    }
}
