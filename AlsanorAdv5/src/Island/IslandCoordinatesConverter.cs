/*
 * Converts island world positions into UI-camera space and into screen pixels, using the island UI
 * canvas's world camera for the world-to-screen step in both conversions.
 */
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IslandCoordinatesConverter : ICoordinatesConverter
    {
        [Inject]
        public IslandUIController IslandUIController
        {
            private get;
            set;
        }

        [Inject]
        public UICameraService UICameraService
        {
            private get;
            set;
        }

        /// <summary>
        /// Projects the point to screen pixels with the island canvas camera, then unprojects those
        /// pixels through the UI camera, so the result lies in UI-camera world space; returning a
        /// Vector2 drops its z.
        /// </summary>
        public Vector2 GetTweenableUIPosition(Vector3 worldPosition)
        {
            Vector3 absoluteScreenPosition = IslandUIController.SceneRoot.Canvas.worldCamera.WorldToScreenPoint(worldPosition);
            Vector2 relativeScreenPosition = UICameraService.UICamera.ScreenToWorldPoint(absoluteScreenPosition);
            return relativeScreenPosition;
        }

        public Vector2 ToScreenPosition(Vector3 worldPosition)
        {
            return RectTransformUtility.WorldToScreenPoint(IslandUIController.SceneRoot.Canvas.worldCamera, worldPosition);
        }
    }
}
