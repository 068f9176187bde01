/*
 * Handles a press of the hint button by converting the button's position to a world point in the
 * scene camera's space. When the button is active, it shows hints from that point, deactivates the
 * button and counts the use. Otherwise it only pulses the hint objects.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    class ShowHintsCommand : ICommand
    {
        [Inject]
        public AdventureHintController AdventureHintController { private get; set; }

        [Inject]
        public AdventureUIController AdventureUIController { private get; set; }

        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        public ShowHintsCommand()
        {
        }

        public void Execute()
        {
            // The button sits on a UI canvas with its own camera, so its position goes from UI
            // world space to screen space, then to scene world space, through two different
            // cameras.
            Vector2 hintButtonScreenPosition = UnityEngine.RectTransformUtility.WorldToScreenPoint(
                AdventureUIController.SceneRoot.Canvas.worldCamera,
                AdventureUIController.SceneRoot.HintButtonView.HintButton.transform.position
            );

            Vector3 hintButtonWorldPosition = 
                AdventureSceneController.SceneRoot.Camera.ScreenToWorldPoint(hintButtonScreenPosition);
            hintButtonWorldPosition.z = 0f; // Set z value to zero to allow comparisons in 2D

            if(AdventureHintController.HintButtonIsActive)
            {
                AdventureHintController.DisplayHints(hintButtonWorldPosition);
                AdventureHintController.SetHintButtonInactive();
                AdventureSession.CountHintUsage();
            }
            else
            {
                AdventureHintController.PulseHintObjects();
            }
        }
    }
}
