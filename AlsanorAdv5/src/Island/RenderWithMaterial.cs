/*
 * Passes the camera image through the assigned material; with no material assigned, nothing is
 * blitted to the destination.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class RenderWithMaterial : MonoBehaviour
    {
        public Material material;

        private void OnRenderImage(RenderTexture src, RenderTexture dest) {
            if (material != null) {
                Graphics.Blit(src, dest, material);
            }
        }
    }
}
