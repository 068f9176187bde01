/*
 * Returns the members in a new list, ordered by tier number ascending and then by level
 * descending. For example, tier 0 at level 30 comes before tier 0 at level 12, which comes before
 * tier 1.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;

namespace Alsanor.Adv5.Clubs
{
    public class SortClubMembersForProfileCommand : IResultCommand<List<ClubMember>>
    {
        private readonly List<ClubMember> members;

        public SortClubMembersForProfileCommand(List<ClubMember> members)
        {
            this.members = members;
        }

        [Inject]
        public MemberDetailService MemberDetailService { private get; set; }

        public List<ClubMember> Execute()
        {
            return members.OrderBy(ClubMemberExtensions.GetTierAsInt).ThenByDescending(member => MemberDetailService.GetSocialUser(member).GetJuneLevel()).ToList();
        }
    }
}
