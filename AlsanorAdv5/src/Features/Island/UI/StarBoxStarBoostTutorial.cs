using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Features.Island.UI
{
    /// <summary>
    /// StarBox card based tutorial (spotlight + speech bubble) to tell the user that StarBoost is included on the cards in the StarBox
    /// </summary>
    public class StarBoxStarBoostTutorial : IStarBoxDropTutorial
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public TutorialStateService TutorialStateService { get; set; }
        [Inject]
        public InjectionService InjectionService { get; set; }
        [Inject]
        public StarboxPopupController StarboxPopupController { get; set; }
        [Inject]
        public ITrackingService TrackingService { get; set; }
        [Inject]
        public IGameStateService GameStateService { get; set; }

        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        private StarBoxCardController starboostCard;
        public StarBoxCardController StarboostCard => starboostCard;

        private int cardIndex;

        /// <summary>
        /// Size of the spotlight hole around the card, in spotlight units.
        /// </summary>
        private static readonly Vector2 CardSpotlightSize = new Vector2(1200f, 1200f);

        public void Init(StarBoxCardController starboostCard, int cardIndex)
        {
            this.starboostCard = starboostCard;
            this.cardIndex = cardIndex;
        }

        /// <summary>
        /// Show StarBoost tutorial work flow
        /// </summary>
        public IEnumerator StartTutorial()
        {
             return LoadAndAwaitDependencies()                                                                                      // Wait to load all the required elements
                .ContinueWith(() => 
                {
                    // The card's world position is converted through the starbox canvas camera so
                    // the hole lines up with the card on screen.
                    Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(starboostCard.CardView().transform.position, StarboxPopupController.SceneRoot.Canvas.worldCamera);
                    return spotlightController.ShowAsync(spotlightPos, CardSpotlightSize);                                         // Show hole on card for tutorial
                })
                .ContinueWith(() =>
                {
                    // Card index 0 puts the arrow on the right, and any later card puts it on the
                    // left.
                    var speechBubbleArrowPosition = cardIndex > 0 ? SpeechBubbleArrowPosition.Left : SpeechBubbleArrowPosition.Right;
                    speechBubbleController.FadeIn("tutorial.starboost_starbox", starboostCard.CardView().transform.position, speechBubbleArrowPosition);    // Show speech bubble for tutorial
                    // The starbox listeners are registered only after the bubble is shown, so the
                    // box cannot close while the tutorial is visible.
                    StarboxPopupController.AddListenersForTutorial(); //To block starbox closing and other click again during the tutorial
                })
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute())                   // Let user tap card
                .ContinueWith(() =>
                {
                    TrackUsage();
                    spotlightController.Hide(false);                                                                // Close spotlight
                    speechBubbleController.FadeOut();                                                               // Remove speech bubble
                    // This releases the block that the drop controller set before the tutorial
                    // started. It must run on completion or touch input stays blocked.
                    InjectionService.Inject(new UnblockTouchCommand()).Execute();                                   // Unblock touch input

                    // The seen flag is saved only after the player taps. An interrupted tutorial
                    // is marked only through OnTutorialCancel.
                    FinaliseTutorial();
                });
        }

        /// <summary>
        /// Finalize tutorial. Mark it as seen and save the game state.
        /// </summary>
        private void FinaliseTutorial()
        {
            // The flag is set inside the save callback so the flag and the saved state change
            // together.
            GameStateService.Save(() => TutorialStateService.SetHasSeenStarBoostStarboxTutorial());
        }

        /// <summary>
        /// Load required prefabs to show tutorial.
        /// </summary>
        private IEnumerator LoadAndAwaitDependencies()
        {
            // The spotlight must be loaded before the speech bubble, because StartTutorial uses
            // both fields after this chain completes.
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
                .ContinueWith(spotlight => spotlightController = spotlight)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false)) // Load speech bubble
                .ContinueWith(speechbubble => speechBubbleController = speechbubble);
        }

        /// <summary>
        /// Tracking Event
        /// </summary>
        private void TrackUsage()
        {
            TrackingService.Track("starboost",
                new Dictionary<string, object>
                {
                    {"user_action", "mastery_tutorial"},
                });
        }

        /// <summary>
        /// Cancel Tutorial after starting, without finishing all its steps.
        /// </summary>
        public void OnTutorialCancel()
        {
            FinaliseTutorial();
        }
    }
}
