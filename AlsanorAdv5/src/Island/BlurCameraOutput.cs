/*
 * Blurs the attached camera's rendered frame through BlurHelper, using the iteration count and
 * blur size set in the inspector.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    [RequireComponent(typeof(Camera))]
    public class BlurCameraOutput : MonoBehaviour {
        public float BlurSize;
        public int BlurIterations;

        void OnRenderImage(RenderTexture src, RenderTexture dest) {
            BlurHelper.ApplyBlur(src, dest, BlurIterations, BlurSize, 0, null);
        }
    }
}
