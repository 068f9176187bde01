/*
 * Shows the disclaimer at the start of club creation and keeps Accept disabled until the text has
 * been scrolled to the bottom, or whenever it fits without scrolling. Init sets the texts and
 * resets the scroll to the top before the base init, display and listener wiring. Accept hides
 * this popup and opens the essentials popup with the same data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationInfoController : PopupSceneController<ClubCreationInfoController, ClubCreationInfoRoot>
    {
        ClubCreationData clubCreationData;

        public ClubCreationInfoController()
        {

        }

        public IEnumerator Init(ClubCreationData creationData)
        {
            clubCreationData = creationData;

            InitText();
            InitScrollRect();

            return base.Init()
                .ContinueWith(() => Display())
                .ContinueWith(() => AddListeners());
        }

        public void Close()
        {
            Hide();
        }

        protected override void AddListeners()
        {
            SceneRoot.ScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
            SceneRoot.AcceptButton.onClick.AddListener(OnAcceptButton);

            AddListeners(SceneRoot.CloseButton);
            base.AddListeners();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        void InitText()
        {
            SceneRoot.Title.text = LocalisationService.GetText("clubs.creation1_header");
            SceneRoot.Description.text = LocalisationService.GetText("clubs.creation1_disclaimer");
            SceneRoot.AcceptButtonText.text = LocalisationService.GetText("clubs.creation1_btn_confirm");
        }

        void InitScrollRect()
        {
            // In normalized scroll coordinates, y = 1 is the top, so the disclaimer opens at its
            // start.
            Vector2 initialPosition = new Vector2(0.5f, 1f);

            SceneRoot.ScrollRect.ApplyPlatformSettings();
            SceneRoot.ScrollRect.normalizedPosition = initialPosition;
            SceneRoot.AcceptButton.interactable = false;

            // Evaluated once here, because no scroll event fires before listeners are added.
            OnScrollValueChanged(initialPosition);
        }

        void OnScrollValueChanged(Vector2 position)
        {
            // When the content is shorter than its viewport there is nothing to scroll, so Accept
            // is enabled at once.
            bool heightSmaller = SceneRoot.ContentContainer.rect.height < SceneRoot.ContentParent.rect.height;
            // y = 0 is the bottom, and anything within 5% counts: 0.03 enables Accept, 0.06 does
            // not.
            bool scrolledOnTheBottom = position.y <= 0.05f;

            SceneRoot.AcceptButton.interactable = heightSmaller || scrolledOnTheBottom;
        }

        void OnAcceptButton()
        {
            Hide();
            PopupLoader.Load<ClubCreationEssentialsRoot, ClubCreationEssentialsController>(true, controller =>
                controller.Init(clubCreationData))
                .StartAndCatch();
        }
    }
}
