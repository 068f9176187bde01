using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The player's profile from June's avatar on the HUD: the name and the avatar.
    /// </summary>
    public partial class SocialTests
    {
        [Fact]
        public void JunesAvatarOpensTheProfileWhereTheNameAndTheAvatarChange()
        {
            StartGame();
            Get<IGameStateService>().Save(() =>
            {
                // A player past the first-time funnel, who has seen the profile's tutorial.
                Get<TutorialStateService>().SetCurrentStep(string.Empty);
                Get<TutorialStateService>().SetPlayerProfileTutorialState(PlayerProfileTutorialState.Seen);
            });
            Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());
            var hud = Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            var flowers = hud.SceneRoot.GetComponentInChildren<FlowersHudView>();

            Assert.True(EventSystem.Tap(flowers.AvatarView.Button.gameObject));
            var profile = Shown<PlayerProfilePopupRoot>();
            Assert.Equal(Get<PlayerProfileStateService>().State.JuneName, profile.JuneNameText.text);

            // A banned name is refused; the popup, closed and opened again, takes a good one once.
            Assert.True(EventSystem.Tap(profile.ChangeNameButton.gameObject));
            var naming = Shown<PlayerProfileNameSelectionPopupRoot>();
            // It takes the name once it has faded in.
            Engine.RunFrames(30);
            naming.NameInputField.text = "Stupid";
            Assert.False(naming.BuyNameChangeButton.interactable);
            Assert.True(EventSystem.Tap(naming.CancelNameChangeButton.gameObject));
            Engine.RunFrames(30);
            Assert.True(EventSystem.Tap(profile.ChangeNameButton.gameObject));
            naming = Shown<PlayerProfileNameSelectionPopupRoot>();
            Engine.RunFrames(30);
            naming.NameInputField.text = "Marigold";
            Assert.True(EventSystem.Tap(naming.BuyNameChangeButton.gameObject));
            Engine.RunFrames(30);
            Assert.Equal("Marigold", profile.JuneNameText.text);
            Assert.Equal("Marigold", Get<PlayerProfileStateService>().State.JuneName);
            Assert.Equal(1, Get<PlayerProfileStateService>().State.NameChangesUsed);

            // The fourth avatar, chosen and confirmed.
            Assert.True(EventSystem.Tap(profile.ChangeAvatarButton.gameObject));
            var avatars = Shown<PlayerProfileAvatarSelectionRoot>();
            var fourth = avatars.ScrollRect.content.GetComponentsInChildren<PlayerProfileAvatarSelectionView>()[3];
            Assert.True(EventSystem.Tap(fourth.Button.gameObject));
            Assert.True(EventSystem.Tap(avatars.ConfirmButton.gameObject));
            Engine.RunFrames(30);
            Assert.Equal(4, Get<PlayerProfileStateService>().State.AvatarId);
        }
    }
}
