/*
 * Maps points between the UI canvas camera and the hidden object scene camera by passing through
 * screen space. This lets positions taken from UI elements be tweened in scene world coordinates.
 * ToScreenPosition only performs the first half of that mapping and returns pixel coordinates.
 */
using UnityEngine;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.HiddenObject
{
    public class HiddenObjectCoordinatesConverter : ICoordinatesConverter
    {
        [Inject] public HiddenObjectUIController HiddenObjectUIController { private get; set; }
        [Inject] public HiddenObjectSceneController HiddenObjectSceneController { private get; set; }

        /// <summary>
        /// The z from the UI camera's screen point is passed on unchanged as the depth for the
        /// scene camera. The final cast to Vector2 then drops z.
        /// </summary>
        public Vector2 GetTweenableUIPosition(Vector3 worldPosition)
        {
            Vector3 screenPos =
                HiddenObjectUIController.SceneRoot.Canvas.worldCamera.WorldToScreenPoint(worldPosition);
            var tweenableUIPosition =
                (Vector2)HiddenObjectSceneController.SceneRoot.Camera.ScreenToWorldPoint(screenPos);
            return tweenableUIPosition;
        }

        public Vector2 ToScreenPosition(Vector3 worldPosition)
        {
            return RectTransformUtility.WorldToScreenPoint(HiddenObjectUIController.SceneRoot.Canvas.worldCamera,
                worldPosition);
        }
    }
}
