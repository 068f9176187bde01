/*
 * Reports device traits from Unity's screen data. IsTablet estimates the physical screen diagonal
 * from pixel size and DPI, and both editor-simulation checks always return false.
 */
namespace Alsanor.Adv5.Core
{
    using Alsanor.Adv5.Core;
    using UnityEngine;

    public static class DeviceUtils
    {
        public static Rect iPhoneXRect = new Rect(132, 63, 2172, 1062);
        const float TabletSizeThreshold = 6.8f;

        public static class Screen
        {
            public static int width => UnityEngine.Screen.width;
            public static int height => UnityEngine.Screen.height;
        }

        /// <summary>
        /// For example, 2048x1536 at 264 dpi gives a 2560-pixel diagonal, about 9.7 inches, so it
        /// counts as a tablet; a DPI of zero is reported as a tablet.
        /// </summary>
        public static bool IsTablet()
        {
            var width = Screen.width;
            var height = Screen.height;
            float dpi = UnityEngine.Screen.dpi;

            if (dpi == 0)
            {
                return true;
            }

            var diagonalPixels = Mathf.Sqrt(width * width + height * height);
            var diagonalInches = diagonalPixels / dpi;
            return diagonalInches >= TabletSizeThreshold;
        }

        const string IphoneXResolution = "2436x1125";

        public static bool IsSimulatingIPhoneXInEditor()
        {
            return false;
        }
        
        public static bool IsInSingleSceneEditorPlayMode()
        {
            return false;
        }
    }
}
