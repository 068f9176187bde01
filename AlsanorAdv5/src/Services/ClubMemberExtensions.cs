/*
 * Extension helpers that classify a club member by tier string, tell whether it is the signed-in
 * user, and check its tier's permission set.
 */
using Alsanor.Clubs;
using Alsanor.Services;

namespace Alsanor.Adv5.Services
{
    public static class ClubMemberExtensions
    {
        public static int GetTierAsInt(this ClubMember member)
        {
            // Ranks tiers: admin 0, moderator 1, and anything else 2, including an unknown or null
            // tier.
            return member.IsAdmin() ? 0 : member.IsModerator() ? 1 : 2;
        }

        public static bool IsAdmin(this ClubMember member)
        {
            return member.Tier == ClubMemberTier.admin;
        }

        public static bool IsModerator(this ClubMember member)
        {
            return member.Tier == ClubMemberTier.moderator;
        }
        
        public static bool IsMember(this ClubMember member)
        {
            return member.Tier == ClubMemberTier.member;
        }

        public static bool IsPlayer(this ClubMember member)
        {
            // Compares with the user id of the current authentication context, so the answer
            // changes if that context changes.
            return member.UserId == SBS.Authentication.GetUserContext().user_id;
        }

        /// <summary>
        /// Admin is tested before moderator, and any other tier, unknown ones included, falls
        /// through to the member set. Example: a moderator asking for DeleteClub gets false,
        /// because that flag is absent from the moderator set.
        /// </summary>
        public static bool HasPermission(this ClubMember member,
                                         ClubPermission permission)
        {
            if(member.IsAdmin())
            {
                return (ClubPermissions.Admin & permission) != 0;
            }

            if(member.IsModerator())
            {
                return (ClubPermissions.Moderator & permission) != 0;
            }


            return (ClubPermissions.Member & permission) != 0;
        }
    }
}
