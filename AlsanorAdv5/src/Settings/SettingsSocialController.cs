/*
 * Runs the social tab of settings: the player's avatar and edit-profile button, a connect button,
 * the Facebook name line and the toggle for showing player names. Init builds the avatar and
 * connect view controllers, wires the listeners and registers with the popup stack.
 * SetActive(true) and stack changes back to SettingsController refresh the avatar for the current
 * user. Changing the toggle saves the new setting through the game state service and sends a
 * tracking event. Hiding the panel disposes it, which removes the listeners, disposes the connect
 * button controller and unregisters from the stack.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Settings
{
    [UsedImplicitly]
    public class SettingsSocialController : SettingsPanelController, IPopupStackListener
    {
        /// <summary>
        /// The scene root this controller reads and writes; its GameObject is also passed to the
        /// base class.
        /// </summary>
        private readonly SettingsSocialRoot view;

        private ConnectButtonViewController connectButtonViewController;
        private PlayerProfileAvatarViewController avatarViewController;

        [Inject]
        public IFacebookService FacebookService { private get; set; }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public SettingsStateService SettingsStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public SettingsSocialController(SettingsSocialRoot view) : base(view.gameObject)
        {
            this.view = view;
        }

        public override void Init()
        {
            InitPlayerProfileButton();
            InitConnectButton();
            InitPlayerDataVisibilityToggle();
            InitTexts();
        }

        public override void Dispose()
        {
            connectButtonViewController.SafeDispose();
            
            view.EditProfileButton.onClick.RemoveAllListeners();
            view.PlayerNamesVisibilityToggle.onValueChanged.RemoveAllListeners();

            PopupLoader.UnregisterStackListener(this);
        }

        /// <summary>
        /// Refreshes the avatar before activating so the profile shown is current; this needs Init
        /// to have created avatarViewController first.
        /// </summary>
        public override void SetActive(bool value)
        {
            if (value)
            {
                InitAvatarViewController();
            }
            base.SetActive(value);
        }

        public override void OnHide()
        {
            Dispose();
        }

        private void InitPlayerDataVisibilityToggle()
        {
            // The stored value is set before the listener is added, so this first assignment does
            // not trigger a save or a tracking event.
            view.PlayerNamesVisibilityToggle.isOn = SettingsStateService.ShouldDisplayPlayerNames();
            view.PlayerNamesVisibilityToggle.onValueChanged.AddListener(OnPlayerNamesVisibilityChanged);
        }

        private void InitConnectButton()
        {
            connectButtonViewController = InjectionService.Inject(new ConnectButtonViewController());
            connectButtonViewController.Init(view.ConnectButton, view.ConnectButtonText);
        }

        private void InitTexts()
        {
            if (FacebookService.IsLoggedIn())
            {
                FacebookUser fbUser = FacebookService.User;
                view.FBNameText.text =
                    LocalisationService.GetText("popup.social.connectedas", "fbname",
                        fbUser.GetFullFacebookName());
            }
            else
            {
                view.FBNameText.text = string.Empty;
            }

            view.ShowPlayerNamesText.text = LocalisationService.GetText("popup.settings.show_names_toggle");
            view.EditProfileButtonText.text =
                LocalisationService.GetText("popup.settings.profile_button");
        }

        private void InitPlayerProfileButton()
        {
            avatarViewController = InjectionService.Inject(new PlayerProfileAvatarViewController());
            InitAvatarViewController();

            view.EditProfileButton.onClick.AddListener(OnEditProfile);

            // Lets OnStackChanged refresh the avatar when the settings popup is back on top of the
            // stack, for example after the profile popup closes.
            PopupLoader.RegisterStackListener(this);
        }

        private void OnPlayerNamesVisibilityChanged(bool showPlayerNames)
        {
            // The setting is changed inside the callback passed to GameStateService.Save; tracking
            // runs after that call.
            GameStateService.Save(()=> { SettingsStateService.SetPlayerNamesVisibility(showPlayerNames); });
            Track(showPlayerNames);
        }

        private void OnEditProfile()
        {
            RectTransform origin = view.EditProfileButton.GetComponent<RectTransform>();
            ISocialUser user = SocialFriendsService.GetMeUser();

            // Opens the player profile popup for the current user and passes it the edit button's
            // RectTransform as origin; StartAndCatch starts the load without this handler waiting
            // for it.
            PopupLoader
                .Load<PlayerProfilePopupRoot, PlayerProfilePopupRootController>(true,
                    (controller) => controller.Init(origin, user))
                .StartAndCatch();
        }

        public void OnStackChanged(System.Type topEntryType)
        {
            if (topEntryType == typeof(SettingsController))
            {
                InitAvatarViewController();
            }
        }

        private void InitAvatarViewController()
        {
            ISocialUser user = SocialFriendsService.GetMeUser();
            avatarViewController.Init(view.PlayerProfileAvatarView, user);
        }

        private void Track(bool showPlayerNames)
        {
            Dictionary<string, object> trackParams = new Dictionary<string, object>();
            trackParams.SafeAdd("feature", "game_settings");
            trackParams.SafeAdd("user_action", "apg_names");
            // Example: turning names on sends stype 1 and turning them off sends stype 0, both
            // under the ui_usage event.
            trackParams.SafeAdd("stype", showPlayerNames ? 1 : 0);
            TrackingService.Track("ui_usage", trackParams);
        }
    }
}
