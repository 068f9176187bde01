/*
 * Fetches a club by id and shows it in the club profile controller. When the fetch fails, only the
 * error popup command runs. When the fetched club is the player's own, its name is saved into the
 * player's profile state before the controller is initialised. The profile-update flow runs this
 * after a successful change.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class RefreshPlayersClubProfileCommand : ICommandAsync
    {
        private readonly string clubId;

        public RefreshPlayersClubProfileCommand(string clubId)
        {
            this.clubId = clubId;
        }

        [Inject]
        public ClubProfileController ClubProfileController { private get; set; }
        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Execute()
        {
            return Coroutines.Coroutines.ContinueWith(ClubsService.GetClub(clubId), (ClubDetail club) =>
                                                                                    {
                                                                                        // A failed fetch shows its error, and no profile of
                                                                                        // the club that could not be read.
                                                                                        if (club.Result != ClubResponseResult.Success)
                                                                                        {
                                                                                            return InjectionService.Inject(new ShowClubErrorMessageCommand(club.Result.ToString())).Execute();
                                                                                        }
                                                                                        // For any other club, the stored club name is left
                                                                                        // as it is.
                                                                                        if (ClubsService.IsPlayersClub(club))
                                                                                        {
                                                                                            // The result of the save call is not part of the
                                                                                            // returned coroutine, so Init is returned right
                                                                                            // after it.
                                                                                            GameStateService.Save(() => PlayerProfileStateService.UpdateClubName(club.Name));
                                                                                        }
                                                                                        // Init's coroutine becomes the result, so the
                                                                                        // caller's coroutine ends with the controller's
                                                                                        // setup of the profile.
                                                                                        return ClubProfileController.Init(club);
                                                                                    });
        }
    }
}
