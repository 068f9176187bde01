/*
 * Handles the hint button. While the button is active, a hint starts from the button's position,
 * the button is turned inactive and a hint use is counted for scoring. Otherwise the existing hint
 * objects pulse.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Core.UI;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class ShowHintCommand : ICommand
    {

        [Inject]
        public SpotTheDifferenceUIController SpotTheDifferenceUIController { private get; set; }

        [Inject]
        public SpotTheDifferenceSceneController SpotTheDifferenceSceneController { private get; set; }

        [Inject]
        public SpotTheDifferenceHintController HintController { private get; set; }
        
        [Inject]  public SceneScoring SceneScoring { private get; set; }

        public void Execute()
        {
            if (HintController.HintButtonIsActive)
            {
                HintController.DisplayHint(GetStartPosition());
                HintController.SetHintButtonInactive();
                SceneScoring.IncreaseHintsUsed();
            }
            else
            {
                HintController.PulseHintObjects();
            }
        }

        /// <summary>
        /// Maps the button's position through the canvas camera to screen space, then through the
        /// scene's left camera to world space. The z value is then set to 0 so the hint starts on
        /// the scene plane.
        /// </summary>
        private Vector3 GetStartPosition()
        {
            SpotTheDifferenceUIRoot root = SpotTheDifferenceUIController.SceneRoot;
            
            var buttonScreenPos = RectTransformUtility.WorldToScreenPoint(
                root.Canvas.worldCamera,
                root.HintButton.HintButton.transform.position
            );

            Vector3 buttonWorldPos = SpotTheDifferenceSceneController.SceneRoot.LeftCamera.ScreenToWorldPoint(buttonScreenPos);
            buttonWorldPos.z = 0;
            
            return buttonWorldPos;
        }
    }
}
