/*
 * Shows the hint-button tap gesture once, and only in the hint tutorial scene while enough clues
 * remain. The gesture is drawn just above the hidden-object UI canvas and placed at the hint
 * button's position. The hint cooldown is reset right before the tap appears. After the base
 * sequence completes, the seen flag is saved.
 */
using System.Collections;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /**
     * Extends the ShowTapGestureOnHintCommand and adds on top of it the logic for remembering whether we've seen
     * this tutorial or not.  This tutorial is triggered when the user first unlocks a hint in the 001-05 HO scene.
     */
    public class TryStartHOHintTutorialCommand : ShowTapGestureOnHintCommand
    {
        [Inject]
        public HiddenObjectSession HiddenObjectSession { private get; set; }

        [Inject]
        public HintButtonViewController HintButtonViewController { private get; set; }

        [Inject]
        public HiddenObjectUIController HiddenObjectUIController { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        protected override int GetSortingOrder()
        {
            // One above the hidden-object UI canvas, so the gesture draws over the hint button.
            return HiddenObjectUIController.SceneRoot.Canvas.sortingOrder + 1;
        }

        protected override UnityEngine.Vector3 GetHintButtonPosition()
        {
            return HiddenObjectUIController.SceneRoot.HintButton.HintButton.transform.position;
        }

        protected override void OnBeforeShowTap()
        {
            HintButtonViewController.ResetCooldown();
        }

        public override IEnumerator Execute()
        {
            // All three conditions must hold. For example, with 0 clues left in that scene, or
            // once the flag is saved, the empty coroutine is returned and nothing is shown.
            if (HiddenObjectSession.Scene.Id == HiddenObjectTutorialConstants.HintTutorialScene
                && HiddenObjectSession.Scene.Clues >= HiddenObjectTutorialConstants.MinumCluesRequired
                && !TutorialStateService.HasSeenHOHintTutorial())
            {
                return base.Execute()
                    .OnComplete(() => GameStateService.Save(TutorialStateService.SetHasSeenHOHintTutorial));
            }

            return Coroutines.Coroutines.Empty();
        }
    }
}
