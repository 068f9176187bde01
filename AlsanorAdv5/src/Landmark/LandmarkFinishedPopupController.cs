/*
 * Shows a popup congratulating the player on a finished landmark, with localised texts keyed by
 * the landmark's Id and a happy character. Init hides the HUD, fills in the texts and builds the
 * character, then runs the base popup setup and display before wiring the buttons. Closing hides
 * the popup and brings back the island HUD. If a landmark was newly unlocked, it then pans to it.
 */
using System.Collections;
using TMPro;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark {
    public class LandmarkFinishedPopupController : PopupSceneController<
        LandmarkFinishedPopupController,
        LandmarkFinishedPopupRoot> {
        /// <summary>
        /// The key takes the item Id: an Id of 3 yields "popup.landmark.3.finished.title".
        /// </summary>
        private static readonly string LandmarkCongratulationTitle = "popup.landmark.{0}.finished.title";
        private static readonly string LandmarkCongratulationBody = "popup.landmark.{0}.finished.body";

        [Inject]
        public HudController HudController { private get; set; }

        private UICharacterController uiCharacterController;
        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }
        private IsoItemState isoItem;

        public IEnumerator Init(IsoItemState landmarkIsoItem) {
            isoItem = landmarkIsoItem;
            HudController.Hide(false);
            InitTexts();
            InitCharacter();

            Debug.Log("Init Landmark finished popup");
            // Listeners are added only after Display completes, so the buttons cannot close the
            // popup during its entrance.
            return Init()
                    .ContinueWith(() => Display(null))
                    .ContinueWith(() => {
                        AddListeners();
                    });
        }

        protected override void AddListeners() {
            base.AddListeners();
            SceneRoot.ConfirmButton.onClick.AddListener(OnCloseAction);
            SceneRoot.CloseButton.onClick.AddListener(OnCloseAction);
        }

        /// <summary>
        /// Confirm and close both land here. The character starts leaving at once; the HUD and the
        /// unlock pan wait until the popup has hidden.
        /// </summary>
        protected override void OnCloseAction() {
            uiCharacterController.TransitionOut();
            HideAndAwait().ContinueWith(() => {
                HudController.Display(HudGroupType.Island);
                var landmarkNewUnlocked = IsoItemStateService.GetNewUnlockedLandmark();
                if(landmarkNewUnlocked.HasValue) {
                    InjectionService.Inject(new LandmarkUnlockPanCommand(landmarkNewUnlocked.Value)).Execute();
                }
            }).StartAndCatch();
        }

        private void InitTexts() {
            SceneRoot.TitleText.text = LocalisationService.GetText(string.Format(LandmarkCongratulationTitle, isoItem.Id));
            SceneRoot.BodyText.text = LocalisationService.GetText(string.Format(LandmarkCongratulationBody, isoItem.Id));
            SceneRoot.ButtonText.text = LocalisationService.GetText("popup.settings.confirm");
        }

        private void InitCharacter() {
            // One above the main canvas, so the character draws over the popup.
            var sortingOrder = SceneRoot.MainCanvas.sortingOrder + 1;
            uiCharacterController = InjectionService.Inject(new UICharacterController());
            uiCharacterController.Init(
                SceneRoot.CharacterContainer,
                LandmarkConstants.LandmarkCharacterId,
                "happy",
                characterVariation: 1,
                orthographicSize: 85f,
                LayerConstants.UI,
                sortingOrder: sortingOrder);
            // Fades the character in with the popup's fade duration and an empty mood.
            uiCharacterController.TransitionIn(100f, FadeOutAnimationDuration, string.Empty);
        }
    }
}
