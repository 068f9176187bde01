using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FacebookConnect;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Clubs;
using Alsanor.Coroutines;
using Alsanor.Services;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// Clubs, their invitations and the Facebook login through the game's own commands and the
    /// program's binder, with players on the stand-in game server who sign in one after the other
    /// on the same device (a player's credentials are put back to switch to that player again).
    /// </summary>
    public partial class SocialTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void AnInvitedPlayerIsToldOfTheInvitationWhichJoiningTheClubAccepts()
        {
            var guest = StartGame();
            var guestCredentials = File.ReadAllText(CredentialsFile);

            SBS.Authentication.Logout();
            StartGame();
            var leaderCredentials = File.ReadAllText(CredentialsFile);
            Run(injectionService.Inject(new CreateClubCommand(new ClubCreationData { Name = "Book Club", Status = "open" }, CostConfig.Empty)).Execute());
            var clubId = Run(Get<ClubsService>().GetPlayersClub()).Value.Id;
            Assert.Equal(ClubResponseResult.Success, Run(injectionService.Inject(new InviteMemberToClubCommand(clubId, guest)).Execute()).Result);
            Assert.NotEqual(ClubResponseResult.Success, Run(injectionService.Inject(new InviteMemberToClubCommand(clubId, guest)).Execute()).Result);
            Assert.Equal(guest, Assert.Single(Run(Get<ClubsService>().GetInvitations(clubId))).SbsUserId);

            // The guest's club notifications name the club; joining it accepts the invitation.
            File.WriteAllText(CredentialsFile, guestCredentials);
            StartGame();
            var notification = Assert.Single(Run(Get<MessageQueueService>().ReadLatest<ClubNotificationMessageContent>("club_notifications"))).Content;
            Assert.Equal("ClubInvitationCreated", notification.MessageType);
            Assert.Equal(clubId, notification.ClubId);
            Assert.Equal("Book Club", notification.ClubName);
            Assert.Equal(ClubResponseResult.Success, Run(injectionService.Inject(new JoinClubCommand(Run(Get<ClubsService>().GetClub(clubId)))).Execute()));

            File.WriteAllText(CredentialsFile, leaderCredentials);
            StartGame();
            Assert.Empty(Run(Get<ClubsService>().GetInvitations(clubId)));
        }

        [Fact]
        public void AFailedFacebookLoginTakesTheErrorPopup()
        {
            FB.StandInReset();
            FB.StandInLoginError = "Facebook could not be reached";
            StartGame();
            var login = Coroutines.Start(injectionService.Inject(new LoginWithFacebookCommand("player_profile")).Execute());
            FacebookConnectErrorPopupRoot popup = null;
            Assert.True(Engine.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<FacebookConnectErrorPopupRoot>()) != null && popup.gameObject.activeInHierarchy, 300));
            Assert.False(login.IsCompleted, "the login waits for the player to close the popup");

            Assert.True(EventSystem.Tap(popup.OkayButton.gameObject));
            Assert.True(Engine.RunUntil(() => login.IsCompleted, 300));
            Assert.False(login.Value);
            Assert.False(Get<IFacebookService>().IsLoggedIn());
            Assert.Null(login.Error);
        }

        private string CredentialsFile
        {
            get { return Path.Combine(DataFolder, "sbs", "adv5-test.user.json"); }
        }

        /// <summary>
        /// A start of the program: the binder, the clock, the sign-in, the published config (the
        /// defaults, with the given sections in place of theirs), then the state loaded, migrated and
        /// handed to the state services. Gives the user's id.
        /// </summary>
        private string StartGame(string serverConfig = "{}")
        {
            var userId = StartAndSignIn();
            SetupBinding();
            Get<IScheduler>().Init(Start);
            LoadConfig(serverConfig);

            LoadState();
            Get<ClubsService>().Init();
            return userId;
        }
    }
}
