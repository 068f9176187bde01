/*
 * Shows a loading spinner, then opens the club profile popup for a given club id. Inside the popup
 * load, it first refreshes the player's own club and then fetches the requested club. Each step
 * yields false after showing an error popup on a failed response. The requested club is passed to
 * the controller's Init only when both steps succeed, and the spinner is hidden after either
 * outcome.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class OpenClubProfileCommand : ICommandAsync
    {
        private readonly string clubId;
        /// <summary>
        /// RefreshPlayersClub may first set this to the player's own club. GetClubForProfile then
        /// overwrites it with the requested club, so Init receives the requested one.
        /// </summary>
        private ClubDetail club;

        public OpenClubProfileCommand(string clubId)
        {
            this.clubId = clubId;
        }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public LoadingController LoadingController { private get; set; }

        public IEnumerator Execute()
        {
            return Coroutines.Coroutines.ContinueWith
                (LoadingController.DisplayLoadingSpinner(), () => PopupLoader.Load<ClubProfileRoot, ClubProfileController>(true, LoadClubsAndShowPopup));
        }

        private IEnumerator LoadClubsAndShowPopup(ClubProfileController controller)
        {
            return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith
                (LoadClubs(), success => !success ? Coroutines.Coroutines.Empty() : controller.Init(club)), () => LoadingController.Hide());
        }

        private IEnumerator<bool> LoadClubs()
        {
            return Coroutines.Coroutines.ContinueWith(RefreshPlayersClub(), GetClubForProfile);
        }


        private IEnumerator<bool> RefreshPlayersClub()
        {
            return Coroutines.Coroutines.ContinueWith(ClubsService.GetPlayersClub(), HandleClubResponse);
        }

        private IEnumerator<bool> GetClubForProfile(bool success)
        {
            return !success ? Coroutines.Coroutines.Yield(false) : Coroutines.Coroutines.ContinueWith(ClubsService.GetClub(clubId),HandleClubResponse);
        }

        private IEnumerator<bool> HandleClubResponse(ClubDetail clubResponse)
        {
            if (clubResponse.Result != ClubResponseResult.Success)
            {
                // The error popup's command runs first, then this step yields false.
                return Coroutines.Coroutines.ContinueWith(InjectionService.Inject(new ShowClubErrorMessageCommand(clubResponse.Result.ToString())).Execute(), () => false);
            }

            club = clubResponse;
            return Coroutines.Coroutines.Yield(true);
        }

        /// <summary>
        /// A player with no club counts as success, so the requested club is still fetched.
        /// </summary>
        private IEnumerator<bool> HandleClubResponse(OptionalResult<ClubDetail> clubResponse)
        {
            return !clubResponse.HasValue ? Coroutines.Coroutines.Yield(true) : HandleClubResponse(clubResponse.Value);
        }
    }
}
