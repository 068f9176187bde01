/*
 * Holds zoom limits for the island camera. The default and maximum sizes are fixed, and the
 * minimum is built from a given size plus a bonus for narrower screens, read once at construction.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IslandCameraSettings
    {
        public readonly float CameraDefaultSize = 800;
        public readonly float CameraMaxSize = 1550;

        public readonly float BounceBackThresholdMaxSize = 1400;
        public readonly float BounceDuration = 0.3f;

        protected const float CameraZoomBounceDistance = 1.2f;

        protected IslandCameraSettings()
        {
            //nothing needs to be done, this constructor is to be used only indirectly by IslandCameraSettingsDynamic()
        }

        public IslandCameraSettings(float minCameraSize)
        {
            // Narrower screens get a larger bonus. A 1920x1080 screen gives (2 - 1.78)*100 ≈ 22.2
            // and 4:3 gives ≈ 66.7, while ratios of 2 or wider give 0 and portrait screens the
            // full 100.
            var aspectBonus =
                Mathf.Clamp01(2 - Screen.width/(float) Screen.height)*100;

            MinCameraSize = minCameraSize + aspectBonus;
            // The elastic minimum sits 20% above the hard minimum: 600 + 22.2 = 622.2 becomes
            // 746.7.
            MinCameraSizeElastic = (minCameraSize + aspectBonus)*CameraZoomBounceDistance;
        }

        public virtual float ScrollSpeed => 0.1f;

        public virtual float MinCameraSize { get; private set; }

        public virtual float MinCameraSizeElastic { get; private set; }
    }
}
