/*
 * Variant used for "webgl" that skips the aspect bonus and derives the minimum size from the
 * current screen height on every read.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IslandCameraSettingsDynamic
        : IslandCameraSettings
    {
        public override float ScrollSpeed => 0.03f;

        /// <summary>
        /// Screen.height is an int, so this halves with integer division: a height of 1081 gives
        /// 540, and the elastic minimum becomes 648.
        /// </summary>
        public override float MinCameraSize => Screen.height/2;

        public override float MinCameraSizeElastic => MinCameraSize*CameraZoomBounceDistance;
    }
}
