/*
 * Binds one club card view to a ClubDetail for the scrolling list. Init runs once per view and
 * creates injected controllers for the friend stack and the avatar. Update runs each time the cell
 * gets data, possibly for a different club. It refreshes the texts, the own-club highlight, the
 * friends, the avatar and the profile button.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs
{
    public class ClubListCardViewController : CellViewController<ClubDetail, ClubListCardView>
    {
        private ClubAvatarViewController clubAvatarViewController;
        private FriendsStackController friendsStackController;

        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public ClubDetailsService ClubDetailsService { private get; set; }

        private ClubDetail clubDetails;

        public override void Init(ClubListCardView view)
        {
            base.Init(view);

            friendsStackController = InjectionService.Inject(new FriendsStackController(view.FriendsStackView));
            clubAvatarViewController = InjectionService.Inject(new ClubAvatarViewController(view.ClubAvatarView));
        }

        public override void Dispose()
        {
            // Listeners added in Update are removed before the base disposes the view.
            View.RemoveAllButtonListeners();

            base.Dispose();
        }

        public override void Update(ClubDetail data, int index)
        {
            clubDetails = data;

            InitText(clubDetails);

            SetPlayersClubHighlight(ClubsService.IsPlayersClub(clubDetails));
            friendsStackController.Init(clubDetails);
            clubAvatarViewController.Init(clubDetails.AvatarId);

            // Clearing first stops a reused card from keeping one listener, and so opening one
            // profile, for every club it has shown.
            View.ProfileButton.onClick.RemoveAllListeners();
            View.ProfileButton.onClick.AddListener(() => 
            {
                // The lambda captures this call's data, so the button opens the club the card
                // shows now.
                InjectionService.Inject(new OpenClubProfileCommand(data.Id)).Execute().StartAndCatch();
            });
        }

        private void SetPlayersClubHighlight(bool isActive)
        {
            View.PlayersClubHighlight.SetActive(isActive);
        }

        private void InitText(ClubDetail data)
        {
            View.Name.text = data.Name;
            View.MembersCount.text = ClubDetailsService.GetMembersCountFormatted(clubDetails);
            View.MeetingTime.text = ClubDetailsService.GetMeetingTimeFormatted(clubDetails);
        }
    }
}
