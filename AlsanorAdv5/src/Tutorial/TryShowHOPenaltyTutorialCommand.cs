using System.Collections;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /**
     * Extends the ShowTapGestureOnHintCommand and adds on top of it the logic for remembering whether we've seen
     * this tutorial or not. The tutorial is triggered when the user first starts an HO scene.
     */
    public class TryShowHOPenaltyTutorialCommand : ShowTapGestureOnHintCommand
    {
        [Inject]
        public HiddenObjectUIController HiddenObjectUIController { private get; set; }

        [Inject]
        public HintButtonViewController HintButtonViewController { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// One above the HO UI canvas, so that the gesture is drawn over the hint button.
        /// </summary>
        protected override int GetSortingOrder()
        {
            return HiddenObjectUIController.SceneRoot.Canvas.sortingOrder + 1;
        }

        protected override UnityEngine.Vector3 GetHintButtonPosition()
        {
            return HiddenObjectUIController.SceneRoot.HintButton.HintButton.transform.position;
        }

        /// <summary>
        /// Clearing the cooldown makes the hint button usable at the moment the tap gesture points
        /// at it.
        /// </summary>
        protected override void OnBeforeShowTap()
        {
            HintButtonViewController.ResetCooldown();
        }

        public override IEnumerator Execute()
        {
            // The tutorial is shown once per player. The seen flag is saved only after the gesture
            // sequence completes, so if the sequence is interrupted it will show again next time.
            if (!TutorialStateService.HasSeenHOPenaltyTutorial())
            {
                return base.Execute()
                    .OnComplete(() => GameStateService.Save(TutorialStateService.SetHasSeenHOPenaltyTutorial));
            }

            // A completed coroutine is returned so that callers can always yield on the result.
            return Coroutines.Coroutines.Empty();
        }
    }
}
