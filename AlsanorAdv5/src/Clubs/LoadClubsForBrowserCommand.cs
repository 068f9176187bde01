/*
 * Fetches the clubs that the player's friends belong to, for the current language. When a club is
 * given, the player's own club is removed from that list.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class LoadClubsForBrowserCommand : IResultCommandAsync<List<ClubDetail>>
    {
        private readonly OptionalResult<ClubDetail> playersClubDetails;

        public LoadClubsForBrowserCommand(OptionalResult<ClubDetail> playersClubDetails)
        {
            this.playersClubDetails = playersClubDetails;
        }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        public IEnumerator<List<ClubDetail>> Execute()
        {
            // Each friend is mapped to its user id, and an empty friend list is still passed to
            // the service.
            var friendsUserIds = SocialFriendsService.Friends.Select(user => user.GetSbsUserId()).ToList();

            return Coroutines.Coroutines.ContinueWith
                (ClubsService.GetClubsWithUsers(friendsUserIds, LocalisationService.CurrentLanguage.ToIsoCode()), (List<ClubDetail> clubs) => FilterPlayersClubIfNeeded(clubs));
        }

        private List<ClubDetail> FilterPlayersClubIfNeeded(List<ClubDetail> clubs)
        {
            // Without a club, the service's list is returned as it is. With one, a new list keeps
            // only the clubs whose Id differs from it.
            return !playersClubDetails.HasValue ? clubs : clubs.Where(club => playersClubDetails.Value.Id != club.Id).ToList();
        }
    }
}
