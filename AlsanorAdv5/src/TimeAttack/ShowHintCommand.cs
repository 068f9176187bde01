/*
 * This handles the hint button. When the button is active, it shows a hint starting from the
 * button's place in the scene, deactivates the button and counts one hint used for scoring. When
 * the button is inactive, it only pulses the current hint objects.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeAttack
{
    public class ShowHintCommand : ICommand
    {
        [Inject]
        public TimeAttackUIController TimeAttackUIController { private get; set; }
        [Inject]
        public TimeAttackSceneController TimeAttackSceneController { private get; set; }
        [Inject]
        public TimeAttackHintController HintController { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }

        public void Execute()
        {
            if (HintController.HintButtonIsActive)
            {
                var startPosition = GetStartPosition();
                HintController.DisplayHint(startPosition);
                HintController.SetHintButtonInactive();
                this.SceneScoring.IncreaseHintsUsed();
            }
            else
            {
                HintController.PulseHintObjects();
            }
        }

        /// <summary>
        /// The button's position goes to screen space through the UI canvas camera, then into scene
        /// world space through the scene camera. Z is set to 0 so the hint starts on the scene's
        /// plane.
        /// </summary>
        private UnityEngine.Vector3 GetStartPosition()
        {
            var uiRoot = this.TimeAttackUIController.SceneRoot;

            var position = UnityEngine.RectTransformUtility.WorldToScreenPoint(
                uiRoot.Canvas.worldCamera,
                uiRoot.HintButton.HintButton.transform.position);

            var position2 = this.TimeAttackSceneController.SceneRoot.Camera
                .ScreenToWorldPoint(new UnityEngine.Vector3(position.x, position.y));
            position2.z = 0f;

            return position2;
        }
    }
}
