using System.Linq;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Adv5.Start;
using Alsanor.Clubs;
using Alsanor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// A club's profile as its leader manages it: a friend invited from the invitations tab, and
    /// that friend's profile opened from the card and reported.
    /// </summary>
    public partial class SocialTests
    {
        [Fact]
        public void AClubsLeaderInvitesAFriendFromTheProfileAndReportsHer()
        {
            // The friend, in no club, saves her profile and joins her language's peer group.
            var friend = StartGame();
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            Get<PeerGroupService>().Init();
            Assert.True(Engine.RunUntil(() => Get<PeerGroupService>().GroupId != string.Empty, 300));

            // The leader, past the first-time funnel (where profiles stay shut).
            SBS.Authentication.Logout();
            StartGame();
            Get<IGameStateService>().Save(() => Get<TutorialStateService>().SetCurrentStep(string.Empty));
            GiveGenericPopupsTheirBackgrounds();
            Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());
            var loader = Get<SceneLoader>();
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<global::Alsanor.Adv5.Hud.HudController>(typeof(global::Alsanor.Adv5.Hud.HudRoot)));
            Run(injectionService.Inject(new CreateClubCommand(new ClubCreationData { Name = "Garden Guild", Status = "open" }, CostConfig.Empty)).Execute());
            var club = Run(Get<ClubsService>().GetPlayersClub()).Value;

            // The club's profile, its invitations tab: the friend's card invites her.
            Run(injectionService.Inject(new OpenClubProfileCommand(club.Id)).Execute());
            var profile = Shown<ClubProfileRoot>();
            // The spinner shown while the club loaded is gone with the loading screen.
            Assert.False(loader.GetLoadedController<global::Alsanor.Adv5.Loading.LoadingController>().SceneRoot.LoadingSpinnerContainer.activeSelf);
            Assert.True(EventSystem.Tap(profile.TabInvitations.Button.gameObject));
            InvitationCardView card = null;
            Assert.True(Engine.RunUntil(() => (card = profile.InvitationListView.ScrollRect.content.GetComponentsInChildren<InvitationCardView>()
                .FirstOrDefault(c => c.gameObject.activeInHierarchy)) != null, 300));
            Assert.True(EventSystem.Tap(card.InvitationManagement.InviteButton.gameObject));
            Assert.True(Engine.RunUntil(() => card.InvitationManagement.PendingImage.gameObject.activeSelf, 300));
            Assert.Equal(friend, Assert.Single(Run(Get<ClubsService>().GetInvitations(club.Id))).SbsUserId);

            // Her avatar opens her profile, whose report button blocks her once confirmed.
            Assert.True(EventSystem.Tap(card.Avatar.Button.gameObject));
            var hers = Shown<PlayerProfilePopupRoot>();
            Assert.True(EventSystem.Tap(hers.ReportButton.gameObject));
            Assert.True(EventSystem.Tap(Shown<GenericPopupRoot>().ConfirmButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PlayerProfileStateService>().IsRemoteUserReported(friend), 300));
            Assert.True(Engine.RunUntil(() => hers.ReportedContainer.activeSelf, 300));
        }

        [Fact]
        public void AClubsEditSavedRefreshesItsProfileAndThePlayersClubName()
        {
            StartGame();
            Get<IGameStateService>().Save(() => Get<TutorialStateService>().SetCurrentStep(string.Empty));
            GiveGenericPopupsTheirBackgrounds();
            Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());
            var loader = Get<SceneLoader>();
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<global::Alsanor.Adv5.Hud.HudController>(typeof(global::Alsanor.Adv5.Hud.HudRoot)));
            Run(injectionService.Inject(new CreateClubCommand(new ClubCreationData { Name = "Garden Guild", Status = "open" }, CostConfig.Empty)).Execute());
            var club = Run(Get<ClubsService>().GetPlayersClub()).Value;
            // A name stored before the club's last rename.
            Get<IGameStateService>().Save(() => Get<PlayerProfileStateService>().UpdateClubName("Garden Club"));

            // The profile (over the cafe, as the clubs open) closes for the edit, whose save shows
            // it again with the new description.
            Get<IGameStateService>().Save(() =>
            {
                Get<TutorialStateService>().SetHasSeenCafeReceivedDrinksTutorial();
                Get<TutorialStateService>().SetHasSeenCafeGiftDrinksTutorial();
            });
            Run(Get<PopupLoader>().Load<global::Alsanor.Adv5.Cafe.CafeRoot, global::Alsanor.Adv5.Cafe.CafeController>(true,
                controller => controller.Init(global::Alsanor.Adv5.Cafe.CafeScreenType.Bar, () => { })));
            Run(injectionService.Inject(new OpenClubProfileCommand(club.Id)).Execute());
            Assert.True(EventSystem.Tap(Shown<ClubProfileRoot>().ClubOverviewView.EditButton.gameObject));
            var edit = Shown<ClubCreationConfirmationRoot>();
            edit.AboutInputField.text = "Roses and tea";
            Assert.True(EventSystem.Tap(edit.CreateButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(ClubProfileController), 300));
            Assert.Equal("Roses and tea", Shown<ClubProfileRoot>().ClubOverviewView.Description.text);
            Assert.Equal("Garden Guild", Get<PlayerProfileStateService>().State.ClubName);

            // Deleted from another device meanwhile: the next edit's save shows its error, and so
            // does the profile's refresh that follows, which shows no profile of the club gone.
            Get<SceneLoader>().GetLoadedController<ClubProfileController>().Close();
            Engine.RunFrames(30);
            Run(injectionService.Inject(new OpenClubProfileCommand(club.Id)).Execute());
            Assert.True(EventSystem.Tap(Shown<ClubProfileRoot>().ClubOverviewView.EditButton.gameObject));
            edit = Shown<ClubCreationConfirmationRoot>();
            Assert.Equal(ClubResponseResult.Success, Run(Get<ClubsService>().DeleteClub()));
            Assert.True(EventSystem.Tap(edit.CreateButton.gameObject));
            for (var error = 0; error < 2; error++)
            {
                Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(GenericPopupController), 300));
                Assert.True(EventSystem.Tap(Shown<GenericPopupRoot>().ConfirmButton.gameObject));
                Engine.RunFrames(30);
            }
            Assert.NotEqual(typeof(ClubProfileController), Get<PopupLoader>().GetTopControllerType());
        }
    }
}
