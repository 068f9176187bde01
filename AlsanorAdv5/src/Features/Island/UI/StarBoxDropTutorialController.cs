using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Features.Island.UI
{
    /// <summary>
    /// Handles logic to show the required tutorial in the StarBox.
    /// </summary>
    public class StarBoxDropTutorialController : System.IDisposable
    {
        [Inject]
        public TutorialStateService TutorialStateService { get; set; }
        [Inject]
        public InjectionService InjectionService { get; set; }

        private IStarBoxDropTutorial activeTutorial;
        private Future tutorialFuture;

        /// <summary>
        /// Check and initialise required tutorial in the StarBox
        /// </summary>
        /// <param name="cardsController">Cards to drop</param>
        public void Init(List<StarBoxCardController> cardsController)
        {
            // Warning: Check that only one tutorial is active at a time
            // Otherwise, Inprogress tutorial state must be stored to detect and support unfinished tutorial
            activeTutorial = GetActiveTutorial(cardsController);

            // With no tutorial found, nothing is scheduled and the card flow is left untouched.
            if (activeTutorial != null)
            {
                // Disposing any previous chain first keeps a repeated Init from running two waits
                // on the same card.
                tutorialFuture.SafeDispose();
                // The order matters: touch is blocked only after the player starts flipping the
                // card, and the tutorial starts only once the flip has finished. If any step
                // throws, the tutorial reference is cleared so Cancel does nothing.
                tutorialFuture =
                    Coroutines.Empty()
                        .ContinueWith(() => WaitForCardClicked(activeTutorial.StarboostCard))
                        .ContinueWith(() => InjectionService.Inject(new BlockTouchCommand()).Execute())
                        .ContinueWith(() => WaitForCardFlippingDone(activeTutorial.StarboostCard))
                        .ContinueWith(() => activeTutorial.StartTutorial())
                        .StartAndCatch(() => activeTutorial = null);
            }
        }

        /// <summary>
        /// Detect the active tutorial based on the card types to drop
        /// </summary>
        /// <param name="cardsController">Cards to drop</param>
        /// <returns>tutorial</returns>
        private IStarBoxDropTutorial GetActiveTutorial(List<StarBoxCardController> cardsController)
        {
            // Once the seen flag is set, no card can start the tutorial again.
            if (!TutorialStateService.HasSeenStarBoostStarboxTutorial())
            {
                // Only the first StarBoost card in the list is used, and its index is kept to
                // place the speech bubble.
                for (var i = 0; i < cardsController.Count; i++)
                {
                    var card = cardsController[i];

                    if (card.RewardConfig().Id == BoostConstants.StarBoost)
                    {
                        var tutorial = InjectionService.Inject(new StarBoxStarBoostTutorial());
                        tutorial.Init(card, i);
                        return tutorial;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Wait for starbox card clicked/flipping status.
        /// </summary>
        /// <param name="starboostCard">StarBoost card</param>
        private IEnumerator WaitForCardClicked(StarBoxCardController starboostCard)
        {
            // This polls once per frame and never times out, so the chain stays pending while the
            // card is never flipped.
            while (starboostCard.State != StarBoxCardState.IsFlipping)
                yield return null;
        }

        /// <summary>
        /// Wait for starbox card flipped status.
        /// This is important for tutorial to be finished when card fully flipped.
        /// </summary>
        /// <param name="starboostCard">StarBoost card</param>
        private IEnumerator WaitForCardFlippingDone(StarBoxCardController starboostCard)
        {
            // Wait for card flipping end, otherwise, no other action could happen by user.
            while (starboostCard.State != StarBoxCardState.Flipped)
                yield return null;
        }

        /// <summary>
        /// Cancel Tutorial without finishing its steps.
        /// </summary>
        public void Cancel()
        {
            // Cancelling still marks the tutorial as seen, so a cancelled tutorial is not offered
            // again.
            activeTutorial?.OnTutorialCancel();
        }

        #region IDisposable

        public void Dispose()
        {
            // Stopping the chain here means a disposed controller never blocks touch or starts the
            // tutorial later.
            tutorialFuture.SafeDispose();
            activeTutorial = null;
        }

        #endregion
    }
}
