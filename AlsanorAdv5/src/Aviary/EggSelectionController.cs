/*
 * Runs the egg selection screen. Init hides the card template and the HUD, turns input off, sets
 * the title and prepares a cached sprite downloader. After the base init it builds one card per
 * non-premium bird, fades everything in, shows a first-time tutorial and turns input back on. The
 * confirm popup switches input off through SetInputActive, and CloseAsync fades the screen out and
 * disposes the cards. The tutorial blocks touch and the back button, loads spotlight and speech
 * bubble scenes and waits for a tap. It then restores input, saves the seen flag and disposes
 * those scenes half a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class EggSelectionController : SceneController<EggSelectionController, EggSelectionRoot>
    {
        /// <summary>
        /// Full fade-out length; FadeIn uses half of it, 0.15 seconds, for the canvas fade.
        /// </summary>
        private readonly float FadeAnimationDuration = 0.3f;

        [Inject]
        public AviaryConfigService AviaryConfigService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public IBackButtonService BackButtonService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// Created once and shared by all cards for their sprites; disposed with the controller.
        /// </summary>
        private CachedSpriteDownloader spriteDownloader;
        /// <summary>
        /// Filled by InitEggCards and emptied by DisposeCards, so a second disposal loops over
        /// nothing.
        /// </summary>
        private List<EggSelectionCardController> eggCards = new List<EggSelectionCardController>();

        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        public override IEnumerator Init()
        {
            // The template stays inactive; InitEggCards clones it for each card.
            SceneRoot.cardTemplate.gameObject.SetActive(false);

            HudController.Hide(false);
            // Input stays off through the fade-in and tutorial and is turned on as the last step
            // of the Init chain.
            SetInputActive(false);

            InitLocalisation();
            InitDownloader();

            return base.Init()
                .ContinueWith(() =>
                {
                    InitEggCards();
                })
                .ContinueWith(() => FadeIn())
                .ContinueWith(() => TryShowTutorial())
                .ContinueWith(() => SetInputActive(true));
        }

        /// <summary>
        /// Reuses an existing downloader and calls Init on it each time with the aviary eggs bundle
        /// path format.
        /// </summary>
        private void InitDownloader()
        {
            if (spriteDownloader == null)
            {
                spriteDownloader = InjectionService.Inject(new CachedSpriteDownloader());
            }
            spriteDownloader.Init(AssetBundleConstants.AviaryEggsBundlePathFormat);
        }

        private void InitLocalisation()
        {
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.aviary.egg_selection.title");
        }

        /// <summary>
        /// Premium birds are skipped. Each card is a clone of the template under the template's own
        /// parent, paired with an injected card controller that gets the shared downloader. Cards
        /// are kept in eggCards in the dictionary's iteration order.
        /// </summary>
        private void InitEggCards()
        {
            Dictionary<int, BirdConfig> birds = AviaryConfigService.birds;

            foreach (var birdDataPair in birds)
            {
                if (birdDataPair.Value.Premium)
                {
                    continue;
                }
                EggSelectionCardView card = UnityEngine.Object.Instantiate(SceneRoot.cardTemplate, SceneRoot.cardTemplate.transform.parent);
                EggSelectionCardController cardController = InjectionService.Inject(new EggSelectionCardController(card, birdDataPair.Value));

                cardController.Init(spriteDownloader);

                eggCards.Add(cardController);
            }
        }

        /// <summary>
        /// Alpha is zeroed before activation. Joined tweens all start together, so the card
        /// transitions run alongside the canvas fade. Each card gets its list index, and the await
        /// lasts until the longest tween ends.
        /// </summary>
        private IEnumerator FadeIn()
        {
            SceneRoot.RootCanvasGroup.alpha = 0;
            SceneRoot.gameObject.SetActive(true);
            Sequence transition = DOTween.Sequence();
            transition.Join(SceneRoot.RootCanvasGroup.DOFade(1.0f, FadeAnimationDuration / 2));

            for (var i = 0; i < eggCards.Count; i++)
            {
                transition.Join(eggCards[i].TransitionIn(i));
            }

            return transition.Await();
        }

        /// <summary>
        /// Joins the 0.3 second canvas fade with each card's TransitionOut, then runs onComplete,
        /// and only after that deactivates the root.
        /// </summary>
        private IEnumerator FadeOut(Action onComplete)
        {
            Sequence transition = DOTween.Sequence();
            transition.Join(SceneRoot.RootCanvasGroup.DOFade(0.0f, FadeAnimationDuration));

            for (var i = 0; i < eggCards.Count; i++)
            {
                transition.Join(eggCards[i].TransitionOut(i));
            }

            return transition.Await().ContinueWith(() =>
            {
                onComplete.SafeInvoke();
            })
            .ContinueWith(() =>
            {
                SceneRoot.gameObject.SetActive(false);
            });
        }

        public override void Dispose()
        {
            DisposeCards();
            spriteDownloader.SafeDispose();
            base.Dispose();
        }

        /// <summary>
        /// Fades out and disposes the cards at the end of the fade, before the root is deactivated.
        /// </summary>
        public IEnumerator CloseAsync()
        {
            return FadeOut(DisposeCards);
        }

        private void DisposeCards()
        {
            eggCards.ForEach(card =>
            {
                card.Dispose();
            });
            eggCards.Clear();
        }

        /// <summary>
        /// Toggles interactable on the root canvas group, which covers all cards; the confirm popup
        /// also calls this.
        /// </summary>
        public void SetInputActive(bool value)
        {
            SceneRoot.RootCanvasGroup.interactable = value;
        }

        #region Tutorial

        /// <summary>
        /// Runs only when the tutorial has not been seen; otherwise it returns an empty coroutine
        /// so the Init chain goes straight on to enabling input. The back button is disabled before
        /// anything loads.
        /// </summary>
        private IEnumerator TryShowTutorial()
        {
            if (!TutorialStateService.HasSeenEggSelectionTutorial())
            {
                DisableBackButton();

                return LoadDependencies()
                    .ContinueWith(() => ShowTutorial())
                    .ContinueWith(() => FinalizeTutorial());
            }

            return Coroutines.Coroutines.Empty();
        }

        private IEnumerator ShowTutorial()
        {
            // The bubble sits centred horizontally, a quarter of the screen height up; a 1920
            // pixel tall screen gives y 480.
            Vector3 speechBubblePosition = new Vector3(0, Screen.height / 4f, 0);

            return spotlightController.ShowAsync(Vector2.zero, Vector2.zero, true, false)
                .ContinueWith(() =>
                {
                    speechBubbleController.SetIcon(SpeechBubbleAdvisor.MrTalbot);
                    speechBubbleController.FadeIn("popup.aviary.egg_selection.tutorial1", speechBubblePosition, SpeechBubbleArrowPosition.None);
                    speechBubbleController.ShowTabToContinue();
                })
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute());
        }

        /// <summary>
        /// Touch is blocked first. Then the spotlight and speech bubble scenes are loaded
        /// additively one after another and stored for ShowTutorial and FinalizeTutorial.
        /// </summary>
        private IEnumerator LoadDependencies()
        {
            return InjectionService.Inject(new BlockTouchCommand()).Execute()
                .ContinueWith(() => SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true))
                .ContinueWith(controller => spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false))
                .ContinueWith(controller => speechBubbleController = controller);
        }

        /// <summary>
        /// Undoes the tutorial set-up: the bubble and spotlight go out, touch is unblocked and the
        /// back button comes back on. The seen flag is saved so the tutorial is skipped next time.
        /// The loaded scenes are disposed after a half-second wait, during which the fade-out can
        /// play.
        /// </summary>
        private void FinalizeTutorial()
        {
            speechBubbleController.FadeOut();
            spotlightController.Hide(false);
            InjectionService.Inject(new UnblockTouchCommand()).Execute();
            EnableBackButton();

            GameStateService.Save(() => TutorialStateService.SetHasSeenEggSelectionTutorial());

            Coroutines.Coroutines.Yield<WaitForSeconds>(AwaitConstants.WaitHalfSecond).ContinueWith(() => CleanUp()).StartAndCatch();
        }

        private void CleanUp()
        {
            speechBubbleController.Dispose();
            spotlightController.Dispose();
        }

        /// <summary>
        /// Clears the lock before enabling; DisableBackButton does the reverse, disabling before
        /// locking.
        /// </summary>
        private void EnableBackButton()
        {
            BackButtonService.IsLocked = false;
            BackButtonService.Enable(false);
        }

        private void DisableBackButton()
        {
            BackButtonService.Disable(false);
            BackButtonService.IsLocked = true;
        }

        #endregion
    }
}
