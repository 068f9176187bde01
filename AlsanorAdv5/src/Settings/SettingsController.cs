/*
 * Runs the settings popup. Init fills every text and control from the settings state, builds the
 * social controller and shows the first tab. Only after base.Init and Display does it attach
 * listeners, so the values set during setup fire no save, refresh or tracking from this class.
 * Each listener writes through SettingsStateService and GameStateService.Save, and notification
 * and personalisation changes also send a ui_usage tracking event. Closing saves once more and
 * hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Settings
{
    /// <summary>
    /// The settings popup, opened from the island's settings button. Three tabs: basic (music and
    /// sound volumes, help, the player's id and version, the language), social (the social panel
    /// controller) and advanced (the local notifications and the personalisation consent); CI
    /// builds also show the debug panel. Every change is written to the settings state and saved
    /// at once; volumes also go to the audio service, notification changes refresh the local
    /// notifications.
    /// </summary>
    public class SettingsController : PopupSceneController<SettingsController, SettingsRoot>
    {
        [Inject]
        public SettingsStateService SettingsStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public IHelpshiftService HelpshiftService { private get; set; }

        [Inject]
        public ClientConfigService ClientConfigService { private get; set; }

        [Inject]
        public TimeTravelStateService TimeTravelStateService { private get; set; }

        private SettingsSocialController socialController;
        /// <summary>
        /// Tab panels are kept in tab order, so the index of a panel is the index of its tab in
        /// SceneRoot.Tabs: 0 basic, 1 social, 2 advanced.
        /// </summary>
        private GameObject[] panels;

        public IEnumerator Init(RectTransform origin)
        {
            panels = new[] { SceneRoot.BasicPanel.gameObject, SceneRoot.SocialPanel.gameObject, SceneRoot.AdvancedPanel.gameObject };
            InitTexts();
            InitBasicPanel();
            InitAdvancedPanel();
            // The social controller must exist before SelectTab, which calls its SetActive.
            socialController = InjectionService.Inject(new SettingsSocialController(SceneRoot.SocialPanel));
            socialController.Init();
            SceneRoot.DebugPanel.gameObject.SetActive(AppEnvironment.GetCurrent() == AppEnvironment.CI);
            // The tab is selected before the listeners exist, so the tab toggles' isOn changes
            // here run no handler of this class.
            SelectTab(0);

            return base.Init()
                .ContinueWith(() => Display(origin))
                .ContinueWith(AddListeners);
        }

        /// <summary>
        /// Shows the panel of the tab at index and hides the others.
        /// </summary>
        public void SelectTab(int index)
        {
            // With index 1, the basic and advanced panels are hidden, the social panel is shown
            // through socialController, and only Tabs[1] is on. An index outside the panels hides
            // them all and turns those tabs off.
            for (var i = 0; i < panels.Length; i++)
            {
                // The social panel is switched through its controller rather than by SetActive on
                // its GameObject.
                if (panels[i] == SceneRoot.SocialPanel.gameObject)
                {
                    socialController.SetActive(i == index);
                }
                else
                {
                    panels[i].SetActive(i == index);
                }

                // Tabs may be fewer than panels; the bound check skips the missing ones.
                if (i < SceneRoot.Tabs.Count)
                {
                    // Setting isOn can fire the tab's listener, which calls SelectTab again with
                    // the same index. That second pass finds every tab already set, so no further
                    // event fires and the recursion stops.
                    SceneRoot.Tabs[i].isOn = i == index;
                }
            }
        }

        public override void Dispose()
        {
            socialController.SafeDispose();
            base.Dispose();
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
            // A click on the blocking background runs OnCloseAction, so it saves and hides the
            // popup like a close.
            SceneRoot.BlockingBackground.onClick.AddListener(eventData => OnCloseAction());
            for (var i = 0; i < SceneRoot.Tabs.Count; i++)
            {
                // Each lambda needs its own copy of the index. Capturing i itself would give every
                // tab the loop's final value, Tabs.Count.
                var index = i;
                SceneRoot.Tabs[i].onValueChanged.AddListener(isOn =>
                {
                    // Only the tab turning on selects; the tab turning off as a result fires with
                    // false and is ignored.
                    if (isOn)
                    {
                        SelectTab(index);
                    }
                });
            }

            var basic = SceneRoot.BasicPanel;
            // Volume changes reach the state and the audio on every slider move, but a save
            // happens only on release, so one drag saves once.
            basic.MusicSlider.onValueChanged.AddListener(OnMusicVolumeChanged);
            basic.SFXSlider.onValueChanged.AddListener(OnSfxVolumeChanged);
            basic.MusicSlider.onSliderReleased.AddListener(value => SaveSettings());
            basic.SFXSlider.onSliderReleased.AddListener(value => SaveSettings());
            basic.LanguageSelectionButton.onClick.AddListener(OnLanguageSelection);
            // The help button is optional in the scene, so it is hooked only when both it and its
            // Button exist; RemoveListeners repeats the same check.
            if (basic.HelpButton != null && basic.HelpButton.Button != null)
            {
                basic.HelpButton.Button.onClick.AddListener(HelpshiftService.DisplayFAQ);
            }

            var advanced = SceneRoot.AdvancedPanel;
            AddNotificationListener(advanced.EnergyRefillNotificationToggle, SettingsStateService.SetEnergyRefillNotificationEnabled);
            AddNotificationListener(advanced.UpgradeFinishedNotificationToggle, SettingsStateService.SetUpgradeFinishedNotificationEnabled);
            AddNotificationListener(advanced.CoinsNotificationToggle, SettingsStateService.SetCoinsReadyNotificationEnabled);
            AddNotificationListener(advanced.RetentionNotificationToggle, SettingsStateService.SetRetentionNotificationEnabled);
            // Personalisation listens before the change happens, so the toggle's new value waits
            // for OnPersonalisationToggle to confirm or cancel it.
            advanced.PersonalisedGameExperienceToggle.Toggle.onBeforeToggleChanges.AddListener(OnPersonalisationToggle);
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            // RemoveAllListeners drops every listener on these events, including any that
            // AddListeners did not add.
            SceneRoot.BlockingBackground.onClick.RemoveAllListeners();
            foreach (var tab in SceneRoot.Tabs)
            {
                tab.onValueChanged.RemoveAllListeners();
            }

            var basic = SceneRoot.BasicPanel;
            basic.MusicSlider.onValueChanged.RemoveAllListeners();
            basic.SFXSlider.onValueChanged.RemoveAllListeners();
            basic.MusicSlider.onSliderReleased.RemoveAllListeners();
            basic.SFXSlider.onSliderReleased.RemoveAllListeners();
            basic.LanguageSelectionButton.onClick.RemoveAllListeners();
            if (basic.HelpButton != null && basic.HelpButton.Button != null)
            {
                basic.HelpButton.Button.onClick.RemoveAllListeners();
            }

            var advanced = SceneRoot.AdvancedPanel;
            advanced.EnergyRefillNotificationToggle.Toggle.onValueChanged.RemoveAllListeners();
            advanced.UpgradeFinishedNotificationToggle.Toggle.onValueChanged.RemoveAllListeners();
            advanced.CoinsNotificationToggle.Toggle.onValueChanged.RemoveAllListeners();
            advanced.RetentionNotificationToggle.Toggle.onValueChanged.RemoveAllListeners();
            advanced.PersonalisedGameExperienceToggle.Toggle.onBeforeToggleChanges.RemoveAllListeners();
            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            // The social controller is told first. The state is then saved, so anything set since
            // the last save, such as the volumes, is written before the popup hides.
            socialController.OnHide();
            SaveSettings();
            Hide();
        }

        private void InitTexts()
        {
            SceneRoot.HeadlineTxt.text = LocalisationService.GetText("popup.settings.title");
            SceneRoot.CloseButtonText.text = LocalisationService.GetText("popup.settings.confirm");
            SceneRoot.BasicTabTitleOn.text = SceneRoot.BasicTabTitleOff.text = LocalisationService.GetText("popup.settings.tab.basic");
            SceneRoot.SocialTabTitleOn.text = SceneRoot.SocialTabTitleOff.text = LocalisationService.GetText("popup.settings.tab.social");
            SceneRoot.AdvancedTabTitleOn.text = SceneRoot.AdvancedTabTitleOff.text = LocalisationService.GetText("popup.settings.tab.advanced");
        }

        private void InitBasicPanel()
        {
            var basic = SceneRoot.BasicPanel;
            basic.MusicLabel.text = LocalisationService.GetText("popup.settings.music");
            basic.SfxLabel.text = LocalisationService.GetText("popup.settings.sound");
            basic.MusicSlider.value = SettingsStateService.MusicVolume;
            basic.SFXSlider.value = SettingsStateService.SfxVolume;
            basic.HelpButtonText.text = LocalisationService.GetText("popup.settings.help");
            // Without Authentication or a user context, the id shown is an empty string.
            var userId = SBS.Authentication != null && SBS.Authentication.GetUserContext() != null
                ? SBS.Authentication.GetUserContext().user_id
                : string.Empty;
            basic.SbsUserIdText.text = LocalisationService.GetText("popup.settings.user_id", "id", userId);
            basic.VersionText.text = LocalisationService.GetText("popup.settings.version", "version", ClientConfigService.LocalVersion.ToString());
            basic.LanguageTitleText.text = LocalisationService.GetText("popup.settings.language");
            basic.LanguageSelectionText.text = LocalisationService.GetText(LocalisationService.CurrentLanguage.ToTextkey());
        }

        private void InitAdvancedPanel()
        {
            var advanced = SceneRoot.AdvancedPanel;
            advanced.NotificationsTitleText.text = LocalisationService.GetText("popup.settings.notifications");
            InitToggle(advanced.EnergyRefillNotificationToggle, "popup.settings.notification.energy", SettingsStateService.GetEnergyRefillNotificationEnabled());
            InitToggle(advanced.UpgradeFinishedNotificationToggle, "popup.settings.notification.upgrade", SettingsStateService.GetUpgradeFinishedNotificationEnabled());
            InitToggle(advanced.CoinsNotificationToggle, "popup.settings.notification.coins", SettingsStateService.GetCoinsReadyNotificationEnabled());
            InitToggle(advanced.RetentionNotificationToggle, "popup.settings.notification.retention", SettingsStateService.GetRetentionNotificationEnabled());
            advanced.PersonalisationTitleText.text = LocalisationService.GetText("popup.settings.personalisation");
            advanced.PersonalisedGameExperienceToggle.Text.text = LocalisationService.GetText("popup.settings.personalisation.toggle");
            // Setting isOn here runs no handler of this class, because onBeforeToggleChanges is
            // hooked only later, in AddListeners.
            advanced.PersonalisedGameExperienceToggle.Toggle.isOn = SettingsStateService.GetPersonalisationConsentEnabled();

            var travelling = TimeTravelStateService.IsTravellingInTime();
            // The time travel note appears only while travelling, showing Scheduler.UtcNow in the
            // universal sortable format yyyy-MM-dd HH:mm:ssZ. Otherwise its text is cleared.
            advanced.TimeTravelPanel.SetActive(travelling);
            advanced.TimeTravelText.text = travelling ? LocalisationService.GetText("popup.settings.time_travel", "now", Scheduler.UtcNow.ToString("u")) : string.Empty;
        }

        private void InitToggle(ToggleView view, string textKey, bool isOn)
        {
            view.Text.text = LocalisationService.GetText(textKey);
            view.Toggle.isOn = isOn;
        }

        private void AddNotificationListener(ToggleView view, System.Action<bool> setEnabled)
        {
            view.Toggle.onValueChanged.AddListener(isOn =>
            {
                // The setter is handed to Save as the change to store, and the local notifications
                // are refreshed after that call. The event tracks 1 for on and 0 for off.
                GameStateService.Save(() => setEnabled(isOn));
                InjectionService.Inject(new RefreshLocalNotificationProvidersCommand()).Execute();
                Track("notifications", isOn ? 1 : 0);
            });
        }

        private void OnMusicVolumeChanged(float volume)
        {
            // The volume lands in the state and the audio service at once but is not saved here;
            // saving waits for the slider release or the close.
            SettingsStateService.MusicVolume = volume;
            AudioService.SetMusicVolume(volume);
        }

        private void OnSfxVolumeChanged(float volume)
        {
            SettingsStateService.SfxVolume = volume;
            AudioService.SetSfxVolume(volume);
        }

        private void SaveSettings()
        {
            // Save is called with an empty change, to store the values the setters have already
            // written.
            GameStateService.Save(() => { });
        }

        private void OnLanguageSelection()
        {
            // The handler does not wait for the language popup; it starts the load and returns.
            PopupLoader.Load<LanguageSelectionPopupRoot, LanguageSelectionPopupController>(controller => controller.Init())
                .StartAndCatch();
        }

        /// <summary>
        /// Turning the consent on needs no question; turning it off asks first (the personalisation
        /// popup), and its cancel button is the one that opts out.
        /// </summary>
        private void OnPersonalisationToggle(bool wasOn)
        {
            var toggle = SceneRoot.AdvancedPanel.PersonalisedGameExperienceToggle.Toggle;
            // A wasOn of false means the player is turning consent on, so the change is confirmed
            // and saved right away.
            if (!wasOn)
            {
                toggle.ConfirmToggleChange();
                SetPersonalisationConsent(true);
                return;
            }

            // While the popup is open, the toggle's change is neither confirmed nor cancelled.
            // ForceLoad is used here, unlike the Load used for the language popup.
            PopupLoader.ForceLoad<PersonalisationPopupRoot, PersonalisationPopupController>()
                .ContinueWith(controller => controller.DisplayAndAwait())
                .ContinueWith(optOut =>
                {
                    if (optOut)
                    {
                        toggle.ConfirmToggleChange();
                        SetPersonalisationConsent(false);
                    }
                    else
                    {
                        // Any other answer cancels the change, so the toggle stays on and consent
                        // stays saved as enabled.
                        toggle.CancelToggleChange();
                    }
                })
                .StartAndCatch();
        }

        private void SetPersonalisationConsent(bool enabled)
        {
            // The consent is saved before tracking, with the setter passed to Save as the change.
            GameStateService.Save(() => SettingsStateService.SetPersonalisationConsentEnabled(enabled));
            Track("personalisation", enabled ? 1 : 0);
        }

        private void Track(string action, int value)
        {
            // For example, Track("notifications", 1) sends ui_usage with feature game_settings,
            // user_action notifications and stype 1.
            var properties = new Dictionary<string, object>
            {
                {"feature", "game_settings"},
                {"user_action", action},
                {"stype", value},
            };
            TrackingService.Track("ui_usage", properties);
        }
    }
}
