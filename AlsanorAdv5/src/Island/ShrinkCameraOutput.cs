/*
 * Blits the camera frame through one lazily created, shared material built from the
 * Unlit/ShrinkArea shader, setting its size and clip every frame.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island {
    public class ShrinkCameraOutput : MonoBehaviour {
        public float size;
        public float clip;

        private static Material shrinkMaterial;
        static Material ShrinkMaterial {
            get {
                if (shrinkMaterial == null) {
                    shrinkMaterial = new Material(Shader.Find("Unlit/ShrinkArea"));
                    // Keeps the shared material out of the hierarchy and out of saved scenes.
                    shrinkMaterial.hideFlags = HideFlags.HideAndDontSave;
                }

                return shrinkMaterial;
            }
        }

        void OnRenderImage(RenderTexture src, RenderTexture dest) {
            ShrinkMaterial.SetFloat("_Size", size);
            ShrinkMaterial.SetFloat("_Clip", clip);
            Graphics.Blit(src, dest, ShrinkMaterial);
        }
    }
}
