/*
 * Shows the last club creation screen, which is also used to edit an existing club. The two public
 * entry points set the mode, plus the club id when editing, and then share one Init. Init fetches
 * the cost, fills the texts, avatar and buttons, shows the club-creation HUD and then chains
 * display and listener setup. The input fields and the change commands work on one shared data
 * object. The main button either pays for and creates a club or saves the edits. All club screens
 * are closed afterwards, and a failure shows an error and re-enables the button.
 */
using Adv5.Alsanor.Clubs;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;
using System;
using System.Collections;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationConfirmationController : PopupSceneController<ClubCreationConfirmationController, ClubCreationConfirmationRoot>
    {
        /// <summary>
        /// Chooses the texts, whether the name can be edited, and which command the main button
        /// runs.
        /// </summary>
        private enum PopupType
        {
            CreateClub,
            EditClub
        }

        /// <summary>
        /// Set only by InitForEditing; the edit and profile refresh commands use it.
        /// </summary>
        private string clubId;
        private ClubCreationData clubCreationData;
        private PopupType popupType;
        /// <summary>
        /// Fetched by Init in both modes, but only the create path shows it on the button and
        /// checks it against the player's currency.
        /// </summary>
        private CostConfig creationCost;

        #region Injects
        [Inject]
        public ClubConfigService ClubConfigService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }
        #endregion

        #region Public API
        public IEnumerator InitForCreation(ClubCreationData creationData)
        {
            return Init(creationData, PopupType.CreateClub);
        }

        public IEnumerator InitForEditing(string clubId, ClubCreationData creationData)
        {
            this.clubId = clubId;
            return Init(creationData, PopupType.EditClub);
        }

        private IEnumerator Init(ClubCreationData creationData, PopupType popupType)
        {
            this.popupType = popupType;
            clubCreationData = creationData;

            // The cost has to be fetched before InitText, which formats it into the create button
            // label.
            creationCost = ClubConfigService.GetClubCreationCost();

            InitText();
            InitAvatar();
            InitButtons();
            
            // The HUD group is shown here and set back to None in Close and before switching to
            // the avatar screen.
            HudController.Display(HudGroupType.ClubCreation);

            return base.Init()
                .ContinueWith(() => Display())
                .ContinueWith(() => AddListeners());
        }

        #endregion

        public void Close()
        {
            HudController.Display(HudGroupType.None); 
            Hide();
        }

        public override void OnBackButton()
        {
            Close();
        }

        protected override void AddListeners()
        {

            SceneRoot.ChangeAvatarButton.onClick.AddListener(OnChangeAvatarButton);
            SceneRoot.CreateButton.onClick.AddListener(OnCreateButton);

            SceneRoot.NameInputField.onValueChanged.AddListener(OnValueChangedNameInputField);
            SceneRoot.NameInputField.onSelect.AddListener(OnSelectNameInputField);
            SceneRoot.NameInputField.onDeselect.AddListener(OnDeselectNameInputField);

            SceneRoot.AboutInputField.onValueChanged.AddListener(OnValueChangedAboutInputField);
            SceneRoot.AboutInputField.onSelect.AddListener(OnSelectAboutInputField);
            SceneRoot.AboutInputField.onDeselect.AddListener(OnDeselectAboutInputField);

            SceneRoot.ChangeMeetingTimeButton.onClick.AddListener(OnChangeMeetingTimeButton);
            SceneRoot.ChangeLanguageButton.onClick.AddListener(OnChangeLanguageButton);
            SceneRoot.ChangeClubTypeButton.onClick.AddListener(OnChangeClubTypeButton);

            AddListeners(SceneRoot.CloseButton);
            base.AddListeners();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        #region Init Views & Controllers
        private void InitText()
        {
            // Resolves the stored language setting to a system language so its label can be looked
            // up.
            AlsanorSystemLanguage language = LocalisationService.DetermineLanguage(clubCreationData.Metadata.Language);

            if (popupType == PopupType.CreateClub)
            {
                SceneRoot.Title.text = LocalisationService.GetText("clubs.creation5_header");
                SceneRoot.Description.text = LocalisationService.GetText("clubs.creation5_subheader");
                // The label is filled with the currency icon and the amount taken from the
                // creation cost.
                SceneRoot.CreateButton.text = LocalisationService.GetText("clubs.creation5_btn_create", 
                                                                         "icon_currency", creationCost.CurrencyType.ToTextMeshProIcon().ToFormattedString(),
                                                                         "amount", creationCost.Amount);
            }
            else
            {
                SceneRoot.Title.text = LocalisationService.GetText("clubs.edit_header");
                SceneRoot.Description.text = LocalisationService.GetText("clubs.edit_subheader");
                SceneRoot.CreateButton.text = LocalisationService.GetText("clubs.edit_btn_save");
            }

            SceneRoot.NameInputField.text = clubCreationData.Name;
            SceneRoot.AboutInputField.text = clubCreationData.Description;
            SceneRoot.MeetingTimeValue.text = clubCreationData.Metadata.MeetingTime.ToFormattedClubMeetingTime();
            SceneRoot.LanguageValue.text = LocalisationService.GetText(language.ToTextkey());
            // The type key is 'clubs.type_' followed by the status value's string form.
            SceneRoot.ClubTypeValue.text = LocalisationService.GetText(string.Format("clubs.type_{0}", clubCreationData.Status));
        }

        private void InitAvatar()
        {
            var avatarController = InjectionService.Inject(new ClubAvatarViewController(SceneRoot.Avatar));
            avatarController.Init(clubCreationData.Metadata.AvatarId);
        }

        private void InitButtons()
        {
            // Re-enabled on every Init because a press disables the button until a result comes
            // back.
            SceneRoot.CreateButton.interactable = true;
            // In edit mode the name edit container is hidden and the field is locked, so the name
            // can only be set when a club is created.
            SceneRoot.NameEditContainer.gameObject.SetActive(popupType == PopupType.CreateClub);
            SceneRoot.NameInputField.interactable = (popupType == PopupType.CreateClub);
        }
        #endregion

        #region Events
        private void OnValueChangedNameInputField(string value)
        {
            // The field keeps the raw input, while the stored name is trimmed; for example ' Chess
            // ' is saved as 'Chess'.
            SceneRoot.NameInputField.text = value;
            clubCreationData.Name = value.Trim();
        }

        private void OnSelectNameInputField(string value)
        {
            // The edit container is hidden while the field has focus and shown again on deselect.
            SceneRoot.NameEditContainer.gameObject.SetActive(false);
        }

        private void OnDeselectNameInputField(string value)
        {
            // When the field loses focus, the surrounding spaces are also removed from the visible
            // text.
            SceneRoot.NameInputField.text = SceneRoot.NameInputField.text.Trim();
            SceneRoot.NameEditContainer.gameObject.SetActive(true);
        }

        private void OnValueChangedAboutInputField(string value)
        {
            SceneRoot.AboutInputField.text = value;
            clubCreationData.Description = value.Trim();
        }

        private void OnSelectAboutInputField(string value)
        {
            SceneRoot.AboutEditContainer.gameObject.SetActive(false);
        }

        private void OnDeselectAboutInputField(string value)
        {
            SceneRoot.AboutInputField.text = SceneRoot.AboutInputField.text.Trim();
            SceneRoot.AboutEditContainer.gameObject.SetActive(true);
        }

        private void OnChangeMeetingTimeButton()
        {
            // The command gets the shared data, and the meeting time it yields is formatted into
            // the label. The language and type handlers below follow the same pattern.
            var command = InjectionService.Inject(new ChangeClubMeetingTimeCommand(clubCreationData));

            command.Execute()
                .ContinueWith((meetingTime) => {

                    string timeValue = meetingTime.ToFormattedClubMeetingTime();
                    SceneRoot.MeetingTimeValue.text = timeValue;
                    return timeValue;

                })
                .StartAndAwait();
        }

        private void OnChangeLanguageButton()
        {
            var command = InjectionService.Inject(new ChangeClubLanguageCommand(clubCreationData));

            command.Execute()
               .ContinueWith((language) => {

                   string languageValue = LocalisationService.GetText(language.ToTextkey());
                   SceneRoot.LanguageValue.text = languageValue;
                   return languageValue;

               })
               .StartAndAwait();
        }

        private void OnChangeClubTypeButton()
        {
            var command = InjectionService.Inject(new ChangeClubTypeCommand(clubCreationData));

            command.Execute()
                .ContinueWith((type) => {

                    // The type label uses the same key scheme as InitText.
                    string typeValue = LocalisationService.GetText(string.Format("clubs.type_{0}", type));
                    SceneRoot.ClubTypeValue.text = typeValue;
                    return typeValue;
                    
                })
                .StartAndAwait();
        }

        private void OnChangeAvatarButton()
        {
            // The HUD is cleared and this popup hidden before the avatar step loads with the same
            // data. That step's Back and Next lead to the essentials and details screens.
            HudController.Display(HudGroupType.None);
            Hide();
            PopupLoader.Load<ClubCreationAvatarRoot, ClubCreationAvatarController>(destroyOnHide: true, initMethod: controller => controller.Init(clubCreationData)).StartAndCatch();
        }

        private void OnCreateButton()
        {
            // Disabled at once so repeated presses do nothing. The failure paths and the
            // out-of-currency callback turn it back on.
            SceneRoot.CreateButton.interactable = false;

            if (popupType == PopupType.CreateClub)
            {
                CreateNewClub();
            }
            else
            {
                EditExistingClub();
            }
        }
        #endregion

        private void EditExistingClub()
        {
            // All club screens are closed whatever the result. On failure an error is shown and
            // the button is then re-enabled. The profile refresh is chained after both branches.
            InjectionService.Inject(new EditClubCommand(clubId, clubCreationData))
                            .Execute()
                            .ContinueWith((result) =>
                            {
                                InjectionService.Inject(new CloseAllClubScreensCommand()).Execute();

                                if (result != ClubResponseResult.SUCCESS)
                                {
                                    return InjectionService.Inject(new ShowClubErrorMessageCommand(result.ToString()))
                                                           .Execute()
                                                           .ContinueWith(() =>
                                                           {
                                                               bool value = true;
                                                               SceneRoot.CreateButton.interactable = value;
                                                               return value;
                                                           });
                                }

                                // On success an empty coroutine is returned, so the chain goes
                                // straight on to the refresh.
                                return Coroutines.Coroutines.Empty();
                            })
                            .ContinueWith(() => InjectionService.Inject(new RefreshPlayersClubProfileCommand(clubId)).Execute())
                            .StartAndCatch();
        }

        private void CreateNewClub()
        {
            // The club is created only when the player can afford the cost. Otherwise the missing
            // amount opens the out-of-currency popup, and its callback re-enables the button.
            if (CurrencyStateService.CanBuy(creationCost))
            {
                CreateClub();
            }
            else
            {
                CostConfig missingCurrency = CurrencyStateService.GetMissingCurrency(creationCost);

                OpenOutOfCurrencyPopupCommand command = InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(missingCurrency, null, OutOfCurrencyFunnelSource.ClubCreation, HudGroupType.ClubCreation, () =>
                {
                    SceneRoot.CreateButton.interactable = true;
                }));
                command.Execute();
            }
        }

        private void CreateClub()
        {
            // The cost is passed to the create command together with the data. Screens close on
            // any result; no refresh follows, and the error chain is started on its own.
            InjectionService.Inject(new CreateClubCommand(clubCreationData, creationCost))
                            .Execute()
                            .ContinueWith((result) =>
                            {
                                InjectionService.Inject(new CloseAllClubScreensCommand()).Execute();

                                if (result != ClubResponseResult.SUCCESS)
                                {
                                    InjectionService.Inject(new ShowClubErrorMessageCommand(result.ToString())).Execute()
                                                    .ContinueWith(() =>
                                                    {
                                                        bool value = true;
                                                        SceneRoot.CreateButton.interactable = value;
                                                        return value;
                                                    })
                                                    .StartAndCatch();
                                }
                            })
                            .StartAndCatch();
        }
    }
}
