/*
 * Runs the popup that asks the player to confirm breeding the chosen egg. Init stores the bird
 * config, wires the confirm and close buttons and fills the texts. After the base init it blurs
 * the UI camera, fades in and shows a character. The close button, the back button and confirm all
 * close through Hide, which restores the isometry blur, sends the character out, removes listeners
 * and fades out. Confirm also turns off egg selection input and, a quarter second later, runs the
 * commands that close the selection and start hatching the chosen bird.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class EggSelectionConfirmPopupController : SceneController<EggSelectionConfirmPopupController, EggSelectionConfirmPopupRoot>, IBackButtonHandler
    {
        [Inject]
        public BlurController BlurController { private get; set; }

        [Inject]
        public EggSelectionController EggSelectionController { private get; set; }

        /// <summary>
        /// Set in Init and read by the texts and by OnConfirm for the bird id.
        /// </summary>
        private BirdConfig birdConfig;
        /// <summary>
        /// Created lazily in InitCharacterController, so it stays null until the Init chain reaches
        /// that step.
        /// </summary>
        private UICharacterController uiCharacterController;
        /// <summary>
        /// Result of the character's Init; disposed in Hide and ForceClose.
        /// </summary>
        private Future<bool> characterTransition;
        /// <summary>
        /// Mood list passed to the character; it holds only idle.
        /// </summary>
        private readonly List<string> characterMoods = new List<string> { "idle" };

        public IEnumerator Init(BirdConfig birdConfig)
        {
            this.birdConfig = birdConfig;
            SceneRoot.ConfirmButton.onClick.AddListener(OnConfirm);
            SceneRoot.CloseButton.onClick.AddListener(Hide);
            InitLocalisation();

            // Blur, fade-in and character are chained after base.Init in that order, so the
            // character appears only once the popup has faded in.
            return base.Init()
                .ContinueWith(() => BlurController.BlurAndAwait(BlurCamera.UI, GetType()))
                .ContinueWith(() => FadeIn())
                .ContinueWith(() => InitCharacterController());
        }

        private IEnumerator FadeIn()
        {
            SceneRoot.RootCanvasGroup.alpha = 0;
            SceneRoot.gameObject.SetActive(true);
            return SceneRoot.RootCanvasGroup.DOFade(1.0f, 0.2f).Await();
        }

        private IEnumerator FadeOut()
        {
            return SceneRoot.RootCanvasGroup.DOFade(0.0f, 0.2f).Await()
                .ContinueWith(() => SceneRoot.gameObject.SetActive(false));
        }

        /// <summary>
        /// Removes this popup's button listeners, then lets the base class remove its own.
        /// </summary>
        protected override void RemoveListeners()
        {
            SceneRoot.ConfirmButton.onClick.RemoveAllListeners();
            SceneRoot.CloseButton.onClick.RemoveAllListeners();
            base.RemoveListeners();
        }

        /// <summary>
        /// Blur goes back to the isometry camera for AviaryController before the popup fades out.
        /// The character transition is disposed before TransitionOut is called.
        /// </summary>
        private void Hide()
        {
            BlurController.Blur(BlurCamera.Isometry, typeof(AviaryController));
            characterTransition.SafeDispose();
            uiCharacterController.TransitionOut();
            RemoveListeners();
            Coroutines.Coroutines.Start(FadeOut());
        }

        private void InitLocalisation()
        {
            string birdName = LocalisationService.GetBirdName(birdConfig.Id);
            // The step count comes from the Incubation phase, as on the egg's card, and fills the
            // "amount" placeholder.
            int incubationStepAmount = birdConfig.Phases[BirdPhase.Incubation].GetIncubationStepAmount();

            SceneRoot.TitleText.text = LocalisationService.GetText("popup.aviary.confirmation.title", "bird", birdName);
            SceneRoot.BodyText1.text = LocalisationService.GetText("popup.aviary.confirmation.body1", "bird", birdName);
            // body2 has two placeholders: icon_breed takes the formatted breed icon and amount
            // takes the step count.
            SceneRoot.BodyText2.text = LocalisationService.GetText("popup.aviary.confirmation.body2",
                "icon_breed", TextMeshProConstants.AviaryBirdUpgrade.ToFormattedString(),
                "amount", incubationStepAmount);
            SceneRoot.BodyText3.text = LocalisationService.GetText("popup.aviary.confirmation.body3");
            SceneRoot.FooterText.text = LocalisationService.GetText("popup.aviary.confirmation.footer");

            SceneRoot.ConfirmButton.text = LocalisationService.GetText("popup.aviary.confirmation.button_breed");
        }

        /// <summary>
        /// The character controller is created and initialised only on the first call; later calls
        /// reuse it, refresh its sorting and play TransitionIn again. Sorting is set one above the
        /// popup canvas (canvas order 10 gives 11), so the character draws over the popup.
        /// </summary>
        private void InitCharacterController()
        {
            if (uiCharacterController == null)
            {
                uiCharacterController = InjectionService.Inject(new UICharacterController());
                characterTransition = uiCharacterController.Init(SceneRoot.CharacterContainer.transform,
                    LandmarkConstants.LandmarkCharacterId,
                    characterMoods,
                    1,
                    75,
                    LayerConstants.UI);
            }
            uiCharacterController.UpdateSorting(SceneRoot.Canvas.sortingOrder + 1);
            uiCharacterController.TransitionIn(100f, 0.3f);
        }

        /// <summary>
        /// Hide runs first and selection input is switched off. After a quarter-second wait the
        /// selection is closed, and then hatching starts for this bird's id.
        /// </summary>
        private void OnConfirm()
        {
            Hide();
            EggSelectionController.SetInputActive(false);

            Coroutines.Coroutines.Yield<WaitForSeconds>(AwaitConstants.WaitQuaterSecond)
                .ContinueWith(() => InjectionService.Inject(new CloseEggSelectionCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new StartBirdHatchingCommand(birdConfig.Id)).Execute())
                .StartAndCatch();
        }

        /// <summary>
        /// The back button closes the popup the same way as the close button.
        /// </summary>
        public void OnBackButton()
        {
            Hide();
        }

        /// Called by a parent to force close this view.
        /// This closes down all animations/coroutines and disables the root immediately without blocking.
        public void ForceClose()
        {
            // Guarded because ForceClose can arrive before InitCharacterController has created the
            // controller.
            if (uiCharacterController != null)
            {
                uiCharacterController.TransitionOut();    
            }
            characterTransition.SafeDispose();
            RemoveListeners();
            SceneRoot.gameObject.SetActive(false);
        }
    }
}
