/*
 * Blurs each frame the attached camera renders by passing the source and destination textures to
 * BlurHelper with the inspector-set iteration count and blur size.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    [RequireComponent(typeof(Camera))]
    public class CloudCameraPostRenderEffect :  MonoBehaviour
    {
        public float BlurSize;
        public int BlurIterations;

        private void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            if (src != null && dest != null)
            {
                BlurHelper.ApplyBlur(src, dest, BlurIterations, BlurSize);
            }
        }
    }
}
