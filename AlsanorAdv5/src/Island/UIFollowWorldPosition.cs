using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Keeps a UI element over a point of the world: each frame the world position is projected
    /// through the world camera and back through the UI camera.
    /// </summary>
    public class UIFollowWorldPosition : MonoBehaviour
    {
        public Camera UICamera;
        public Camera WorldCamera;
        public Vector3 WorldPosition;

        private void LateUpdate()
        {
            if (UICamera == null || WorldCamera == null)
            {
                return;
            }
            var screen = WorldCamera.WorldToScreenPoint(WorldPosition);
            var position = UICamera.ScreenToWorldPoint(screen);
            position.z = transform.position.z;
            transform.position = position;
        }
    }
}
