using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Camera helpers of the scene modes that show one picture: fitting the camera to the picture
    /// and finding what lies under a touch.
    /// </summary>
    public static class SceneCameraExtensions
    {
        /// <summary>
        /// Every transform whose 2D collider lies under the screen position, as the camera sees it.
        /// </summary>
        public static IEnumerable<Transform> TransformsAtTouch(this Camera camera, Vector2 screenPosition)
        {
            var worldPosition = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
            return Physics2D.OverlapPointAll(worldPosition).Select(hit => hit.transform).ToList();
        }

        /// <summary>
        /// Centres the orthographic camera on the picture and sizes it so that the whole picture
        /// shows, whichever of its sides is the tighter one for the screen.
        /// </summary>
        public static void ApplySceneCameraSettings(this Camera camera, Vector3 sceneSize, Vector2 scenePosition)
        {
            camera.orthographic = true;
            var halfHeightForWidth = sceneSize.x / 2f / camera.aspect;
            camera.orthographicSize = Mathf.Min(sceneSize.y / 2f, halfHeightForWidth);
            camera.transform.position = new Vector3(scenePosition.x, scenePosition.y, camera.transform.position.z);
        }
    }
}
