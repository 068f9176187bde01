using System;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Services;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The mailbox and visiting friends through the game's own commands and the program's binder,
    /// with two players on the stand-in game server: the player and a friend, who signs in on the
    /// same device after the player (the player's credentials are put back to switch again).
    /// </summary>
    public partial class MailboxTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void AShrubAFriendGaveLandsOnTheIslandOnceAndRecordsTheVisitor()
        {
            var player = StartGame();
            var playerCredentials = File.ReadAllText(CredentialsFile);

            // The friend, on the friend's own game, sends the shrub as the friend's island sends it.
            SBS.Authentication.Logout();
            var friend = StartGame();
            var shrub = Get<IsoItemConfigService>().GetConfigsByCategory(IsoItemCategory.Shrub).First();
            Run(Get<MessageQueueService>().Push(player, MessageQueueConstants.VisitFriendsQueue,
                new VisitFriendMessageContent { Id = shrub.Id, X = 40, Y = 40 }));

            // The player's game reads the queue: the shrub stands on a free cell near where it was
            // sent, saved with its sender, and the friend is recorded as a visitor.
            File.WriteAllText(CredentialsFile, playerCredentials);
            Assert.Equal(player, StartGame());
            InitGridmap();
            Run(injectionService.Inject(new VisitFriendsMessageExecutionCommand()).Execute());

            var given = Assert.Single(Get<IsoItemStateService>().PlayerNonStaticIsoItems, item => item.Id == shrub.Id);
            Assert.Equal(friend, given.SenderId);
            Assert.Equal(1, given.Level);
            Assert.Same(given, Get<GridMap>().IsoItemAt(given.Origin));
            Assert.Same(given, Get<VisitFriendsStateService>().State.VisitorsLookup[friend]);
            Assert.Equal(VisitFriendsStateService.Tooltip.ShrubGifted, Get<VisitFriendsStateService>().GetTooltip());

            // Read once: the next reading of the queue places nothing more.
            Run(injectionService.Inject(new VisitFriendsMessageExecutionCommand()).Execute());
            Assert.Single(Get<IsoItemStateService>().PlayerNonStaticIsoItems, item => item.Id == shrub.Id);
        }

        private string CredentialsFile
        {
            get { return Path.Combine(DataFolder, "sbs", "adv5-test.user.json"); }
        }

        /// <summary>
        /// A start of the program: the binder, the clock, the UI camera and the icons, the sign-in, the bundled config, then
        /// the state loaded, migrated and handed to the state services. Gives the user's id.
        /// </summary>
        private string StartGame()
        {
            var userId = StartAndSignIn();
            SetupBinding();
            Get<IScheduler>().Init(Start);
            // The UI camera as the player's start scene makes it: it shows the screen's height, a unit a pixel.
            var uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            uiCamera.orthographicSize = Screen.height / 2f;
            injectionService.Inject(new InitUICameraCommand(uiCamera)).Execute();
            injectionService.Inject(new InitSpriteLibraryCommand(new GameObject("IconsSpriteLibrary").AddComponent<SpriteLibrary>())).Execute();
            // The server's config gives what the bundled one lacks: the shrub gifting rules and
            // the admin letters' config.
            LoadConfig("{\"visit_friends\":[{\"shrubs\":[{}],\"loyalty\":[{}]}]," +
                "\"mailbox\":[{\"messages\":[{\"type\":\"AdminTool\",\"sender\":\"june\"}]}]}");

            LoadState();
            return userId;
        }
    }
}
