/*
 * Runs the details step of club creation, where the meeting time, language and club type are shown
 * and changed. Init stores the shared ClubCreationData and fills every label from it. It then runs
 * the base init, shows the popup and wires the buttons, in that order. Each change button runs an
 * injected command built with the same data object and writes the localized result into the
 * matching label. Back hides this popup and opens the avatar step, and Next hides it and opens the
 * confirmation step, both with the same data instance.
 */
using System.Collections;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationDetailsController : PopupSceneController<ClubCreationDetailsController, ClubCreationDetailsRoot>
    {
        /// <summary>
        /// Shared creation state, handed unchanged to whichever popup is opened next.
        /// </summary>
        ClubCreationData clubCreationData;

        public ClubCreationDetailsController()
        {

        }

        public IEnumerator Init(ClubCreationData creationData)
        {
            // Must be stored before InitText, which reads Metadata and Status from it.
            clubCreationData = creationData;

            InitText();

            // Listeners are added only after Display completes, so the buttons do nothing until
            // the popup is shown.
            return base.Init()
                .ContinueWith(() => Display())
                .ContinueWith(() => AddListeners());
        }

        public void Close()
        {
            Hide();
        }

        /// <summary>
        /// Notifies controller about pressed back button
        /// </summary>
        public override void OnBackButton()
        {
            Hide();
            // StartAndCatch starts the load without this method waiting for it; the avatar step
            // receives the same data object.
            PopupLoader.Load<ClubCreationAvatarRoot, ClubCreationAvatarController>(true, controller =>
                controller.Init(clubCreationData))
                .StartAndCatch();
        }

        protected override void AddListeners()
        {
            SceneRoot.BackButton.onClick.AddListener(OnBackButton);
            SceneRoot.NextButton.onClick.AddListener(OnNextButton);
            SceneRoot.ChangeMeetingTimeButton.onClick.AddListener(OnChangeMeetingTimeButton);
            SceneRoot.ChangeLanguageButton.onClick.AddListener(OnChangeLanguageButton);
            SceneRoot.ChangeClubTypeButton.onClick.AddListener(OnChangeClubTypeButton);

            // The close button goes through the base helper rather than through a direct onClick
            // listener.
            AddListeners(SceneRoot.CloseButton);
            base.AddListeners();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        void InitText()
        {
            // The stored language is first resolved to an AlsanorSystemLanguage, whose text key is
            // then localized for the value label.
            AlsanorSystemLanguage optionalLanguage = LocalisationService.DetermineLanguage(clubCreationData.Metadata.Language);

            SceneRoot.Title.text = LocalisationService.GetText("clubs.creation4_header");
            SceneRoot.Description.text = LocalisationService.GetText("clubs.creation4_subheader");

            SceneRoot.MeetingTimeTitle.text = LocalisationService.GetText("clubs.creation4_meetingtime");
            SceneRoot.MeetingTimeValue.text = clubCreationData.Metadata.MeetingTime.ToFormattedClubMeetingTime();

            SceneRoot.LanguageTitle.text = LocalisationService.GetText("clubs.creation4_language");
            SceneRoot.LanguageValue.text = LocalisationService.GetText(AlsanorSystemLanguageExtensions.ToTextkey(optionalLanguage));

            SceneRoot.ClubTypeTitle.text = LocalisationService.GetText("clubs.creation4_type");
            // The key is built by string concatenation, so a Status that prints as "Public" looks
            // up "clubs.type_Public".
            SceneRoot.ClubTypeValue.text = LocalisationService.GetText("clubs.type_" + clubCreationData.Status);

            SceneRoot.BackButton.text = LocalisationService.GetText("clubs.creation_btn_previous");
            SceneRoot.NextButton.text = LocalisationService.GetText("clubs.creation_btn_next");
        }

        void OnChangeMeetingTimeButton()
        {
            // The command's result is the new meeting time, formatted just as InitText formats it;
            // the returned string is the chain's result and is not used here.
            InjectionService.Inject(new ChangeClubMeetingTimeCommand(clubCreationData))
                .Execute()
                .ContinueWith(meetingTime =>
                {
                    string displayText = meetingTime.ToFormattedClubMeetingTime();
                    SceneRoot.MeetingTimeValue.text = displayText;
                    return displayText;
                }).StartAndAwait();
        }

        void OnChangeLanguageButton()
        {
            // Same pattern as the meeting time: the returned language is turned into its text key
            // and localized.
            InjectionService.Inject(new ChangeClubLanguageCommand(clubCreationData))
                .Execute()
                .ContinueWith(language =>
                {
                    string displayCountryEnglish = LocalisationService.GetText(language.ToTextkey());
                    SceneRoot.LanguageValue.text = displayCountryEnglish;
                    return displayCountryEnglish;
                }).StartAndAwait();
        }

        void OnChangeClubTypeButton()
        {
            InjectionService.Inject(new ChangeClubTypeCommand(clubCreationData))
                .Execute()
                .ContinueWith(type =>
                {
                    // Builds the key the same way as InitText, so the label matches what the popup
                    // first showed.
                    string displayType = LocalisationService.GetText("clubs.type_" + type);
                    SceneRoot.ClubTypeValue.text = displayType;
                    return displayType;
                }).StartAndAwait();
        }

        void OnNextButton()
        {
            Hide();
            // The confirmation popup is initialised through InitForCreation with the shared data.
            PopupLoader.Load<ClubCreationConfirmationRoot, ClubCreationConfirmationController>(true, controller =>
                controller.InitForCreation(clubCreationData))
                .StartAndCatch();
        }
    }
}
