using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The camera of a scene and the camera of its UI, to carry a position from one to the other
    /// (for example a found item's text flying to the item bar).
    /// </summary>
    public class SceneCameras
    {
        public SceneCameras(Camera sceneCamera, Camera uiCamera)
        {
            SceneCamera = sceneCamera;
            UICamera = uiCamera;
        }

        public Camera SceneCamera { get; private set; }

        public Camera UICamera { get; private set; }

        /// <summary>
        /// The UI world position that shows on screen where the scene position shows; the depth is
        /// the UI camera's near plane.
        /// </summary>
        public Vector3 SceneToUIWorldPosition(Vector3 sceneWorldPosition)
        {
            Vector3 screenPosition = SceneCamera.WorldToScreenPoint(sceneWorldPosition);
            screenPosition.z = UICamera.nearClipPlane;
            return UICamera.ScreenToWorldPoint(screenPosition);
        }

        public Vector3 UIToSceneWorldPosition(Vector3 uiWorldPosition)
        {
            Vector3 screenPosition = UICamera.WorldToScreenPoint(uiWorldPosition);
            screenPosition.z = SceneCamera.nearClipPlane;
            return SceneCamera.ScreenToWorldPoint(screenPosition);
        }
    }
}
