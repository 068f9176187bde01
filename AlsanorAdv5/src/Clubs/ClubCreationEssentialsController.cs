/*
 * Runs the creation step where the club name and description are edited; it sits between the info
 * popup and the avatar popup. Init fills the labels and fields from the shared ClubCreationData
 * and sets the Next state before the base init, display and listener wiring. The value handlers
 * store trimmed text in the data on every change. The select and deselect handlers hide and
 * restore the placeholder and edit container, and trim the visible text when a field loses focus.
 * Back opens the info popup and Next opens the avatar popup, both with the same data object.
 */
using System.Collections;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationEssentialsController : PopupSceneController<ClubCreationEssentialsController, ClubCreationEssentialsRoot>
    {
        ClubCreationData clubCreationData;

        public ClubCreationEssentialsController()
        {

        }

        public IEnumerator Init(ClubCreationData creationData)
        {
            // Name must be non-null, since InitText assigns it and UpdateNextButton reads its
            // Length.
            clubCreationData = creationData;

            InitText();
            // Runs before any listener exists, so a name kept from an earlier visit enables Next
            // at once.
            UpdateNextButton();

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
            PopupLoader.Load<ClubCreationInfoRoot, ClubCreationInfoController>(true, controller =>
                controller.Init(clubCreationData))
                .StartAndCatch();
        }

        protected override void AddListeners()
        {
            SceneRoot.BackButton.onClick.AddListener(OnBackButton);
            SceneRoot.NextButton.onClick.AddListener(OnNextButton);
            SceneRoot.NameInputField.onValueChanged.AddListener(OnValueChangedNameInputField);
            SceneRoot.NameInputField.onSelect.AddListener(OnSelectNameInputField);
            SceneRoot.NameInputField.onDeselect.AddListener(OnDeselectNameInputField);
            SceneRoot.AboutInputField.onValueChanged.AddListener(OnValueChangedAboutInputField);
            SceneRoot.AboutInputField.onSelect.AddListener(OnSelectAboutInputField);
            SceneRoot.AboutInputField.onDeselect.AddListener(OnDeselectAboutInputField);

            AddListeners(SceneRoot.CloseButton);
            base.AddListeners();
        }

        /// <summary>
        /// Removes each listener that AddListeners adds for the back and next buttons and both
        /// input fields, then defers to the base class.
        /// </summary>
        protected override void RemoveListeners()
        {
            SceneRoot.BackButton.onClick.RemoveListener(OnBackButton);
            SceneRoot.NextButton.onClick.RemoveListener(OnNextButton);
            SceneRoot.NameInputField.onValueChanged.RemoveListener(OnValueChangedNameInputField);
            SceneRoot.NameInputField.onSelect.RemoveListener(OnSelectNameInputField);
            SceneRoot.NameInputField.onDeselect.RemoveListener(OnDeselectNameInputField);
            SceneRoot.AboutInputField.onValueChanged.RemoveListener(OnValueChangedAboutInputField);
            SceneRoot.AboutInputField.onSelect.RemoveListener(OnSelectAboutInputField);
            SceneRoot.AboutInputField.onDeselect.RemoveListener(OnDeselectAboutInputField);

            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        void InitText()
        {
            SceneRoot.Title.text = LocalisationService.GetText("clubs.creation2_header");
            SceneRoot.Description.text = LocalisationService.GetText("clubs.creation2_subheader");

            SceneRoot.NameTitle.text = LocalisationService.GetText("clubs.creation2_name");
            SceneRoot.NamePlaceholder.text = LocalisationService.GetText("clubs.creation2_name_label");
            // The field is filled before listeners are added, so this assignment does not reach
            // OnValueChangedNameInputField.
            SceneRoot.NameInputField.text = clubCreationData.Name;

            SceneRoot.AboutTitle.text = LocalisationService.GetText("clubs.creation2_about");
            SceneRoot.AboutPlaceholder.text = LocalisationService.GetText("clubs.creation2_about_label");
            SceneRoot.AboutInputField.text = clubCreationData.Description;

            SceneRoot.BackButton.text = LocalisationService.GetText("clubs.creation_btn_previous");
            SceneRoot.NextButton.text = LocalisationService.GetText("clubs.creation_btn_next");
        }

        void UpdateNextButton()
        {
            // Name is stored trimmed, so a name of only spaces, such as "   ", becomes "" and
            // keeps Next disabled.
            SceneRoot.NextButton.interactable = clubCreationData.Name.Length > 0;
        }

        void OnNextButton()
        {
            Hide();
            PopupLoader.Load<ClubCreationAvatarRoot, ClubCreationAvatarController>(true, controller =>
                controller.Init(clubCreationData))
                .StartAndCatch();
        }

        void OnValueChangedNameInputField(string value)
        {
            SceneRoot.NameInputField.text = value;
            // The field keeps the raw text while the data gets the trimmed form: " Chess " is
            // shown but stored as "Chess".
            clubCreationData.Name = value.Trim();
            UpdateNextButton();
        }

        void OnSelectNameInputField(string value)
        {
            // Hides the placeholder and edit container while the field has focus; deselect shows
            // them again.
            SceneRoot.NamePlaceholder.gameObject.SetActive(false);
            SceneRoot.NameEditContainer.gameObject.SetActive(false);
        }

        void OnDeselectNameInputField(string value)
        {
            // Trims what the field shows on leaving, so it matches the trimmed value already
            // stored in Name.
            SceneRoot.NameInputField.text = SceneRoot.NameInputField.text.Trim();
            SceneRoot.NamePlaceholder.gameObject.SetActive(true);
            SceneRoot.NameEditContainer.gameObject.SetActive(true);
        }

        void OnValueChangedAboutInputField(string value)
        {
            SceneRoot.AboutInputField.text = value;
            // The description is trimmed like the name but has no effect on whether Next is
            // enabled.
            clubCreationData.Description = value.Trim();
        }

        void OnSelectAboutInputField(string value)
        {
            SceneRoot.AboutPlaceholder.gameObject.SetActive(false);
            SceneRoot.AboutEditContainer.gameObject.SetActive(false);
        }

        void OnDeselectAboutInputField(string value)
        {
            SceneRoot.AboutInputField.text = SceneRoot.AboutInputField.text.Trim();
            SceneRoot.AboutPlaceholder.gameObject.SetActive(true);
            SceneRoot.AboutEditContainer.gameObject.SetActive(true);
        }
    }
}
