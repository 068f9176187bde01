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

        public Vector3 UIToSceneWorldPosition(Vector3 uiWorldPosition)
        {
            Vector3 screenPosition = UICamera.WorldToScreenPoint(uiWorldPosition);
            screenPosition.z = SceneCamera.nearClipPlane;
            return SceneCamera.ScreenToWorldPoint(screenPosition);
        }
    }
}
