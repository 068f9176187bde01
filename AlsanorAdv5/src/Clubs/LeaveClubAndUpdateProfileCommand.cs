/*
 * Leaves the player's club through the shared profile-update flow, with no confirmation and
 * without closing the popup. The base class then shows an error or refreshes the profile.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class LeaveClubAndUpdateProfileCommand : UpdateClubProfileCommand
    {
        public LeaveClubAndUpdateProfileCommand(string clubId) : base(clubId, false) {}

        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        protected override IEnumerator<ClubResponseResult> UpdateClub()
        {
            return Coroutines.Coroutines.ContinueWith
                (ClubsService.LeaveClub(), result =>
                {
                    // Only a successful leave clears the saved club name. The result passes
                    // through unchanged either way.
                    if (result == ClubResponseResult.Success)
                    {
                        GameStateService.Save(()=> PlayerProfileStateService.UpdateClubName(string.Empty));
                    }

                    return result;
                });
        }
    }
}
