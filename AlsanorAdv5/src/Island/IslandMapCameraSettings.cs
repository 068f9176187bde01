/*
 * Zoom limits for the island map camera, built like the island settings but with larger sizes and
 * a 2800 base minimum plus the same aspect bonus. Its elastic factor is 0.9, so the elastic
 * minimum lies below the hard minimum: 2800 + 22.2 on a 16:9 screen gives 2822.2 and an elastic
 * value of about 2540.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IslandMapCameraSettings
    {
        public const float CameraDefaultSize = 6500;
        public const float CamMinSize = 2800;
        public readonly float CameraMaxSize = 7500;

        public readonly float BounceBackThresholdMaxSize = 5900;
        public const float BounceThresholdMaxSize = 5900;
        public readonly float BounceDuration = 0.3f;

        const float CameraZoomBounceDistance = 0.9f;

        private readonly float CameraMinSize = 2800;

        public IslandMapCameraSettings()
        {
            var aspectBonus =
                Mathf.Clamp01(2 - Screen.width/(float) Screen.height)*100;

            MinCameraSize = CameraMinSize + aspectBonus;
            MinCameraSizeElastic = (CameraMinSize + aspectBonus)*CameraZoomBounceDistance;
        }

        public virtual float ScrollSpeed => 0.1f;

        public virtual float MinCameraSize { get; private set; }

        public virtual float MinCameraSizeElastic { get; private set; }
    }
}
