/*
 * Sizes a renderer to cover a camera's view and shows a blurred texture on it. Init fits the
 * frustum and assigns a material, created on first use from a hidden shader, plus the sorting
 * layer. SetTexture then supplies the image, and Fade sets tint and fade amount.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public class BlurCanvas : MonoBehaviour
    {
        private const string SortingLayer = "Effect";

        /// <summary>
        /// Must be set before Init for perspective cameras, because it is the depth at which the
        /// view height is measured.
        /// </summary>
        [HideInInspector]
        public int Distance;
        [HideInInspector]
        public Color TintColor;

        private Renderer render;

        private Material canvasMaterial;
        private Material CanvasMaterial
        {
            get
            {
                if (canvasMaterial == null)
                {
                    canvasMaterial = new Material(Shader.Find("Hidden/BluredCanvasShader"));
                    // HideAndDontSave keeps this runtime material out of the hierarchy and out of
                    // saved scenes.
                    canvasMaterial.hideFlags = HideFlags.HideAndDontSave;
                }
                return canvasMaterial;
            }
        }

        public void Init(Camera mainCamera)
        {
            FitCameraFrustrum(mainCamera);
            render = GetComponent<Renderer>();
            if (render != null)
            {
                render.sharedMaterial = CanvasMaterial;
                render.sharedMaterial.SetFloat("_fade", 0f);
                render.sortingLayerName = SortingLayer;
            }
        }

        public void FitCameraFrustrum(Camera camera)
        {
            if (camera.orthographic)
            {
                // Orthographic size is half the view height. Size 5 on a 1920x1080 screen gives
                // height 10 and width 10 × 1920 / 1080, about 17.78.
                float orthographicSize = camera.orthographicSize * 2f;
                float worldH = orthographicSize / Screen.height * Screen.width;
                var scale = transform.localScale;
                scale.x = worldH;
                scale.y = orthographicSize;
                transform.localScale = scale;
            }
            else
            {
                // View height at Distance is 2·tan(fov/2)·Distance. A 60° fov at distance 10 gives
                // about 11.55, and width is that times camera.aspect.
                float worldH = 2f * Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad * 0.5f) * Distance;
                transform.localScale = new Vector3(worldH * camera.aspect, worldH, 0f);
            }
        }

        public void SetTexture(Texture texture)
        {
            CanvasMaterial.mainTexture = texture;
        }

        public void Fade(float value)
        {
            // Tint is re-sent on each Fade, so changes to TintColor apply without calling Init
            // again.
            CanvasMaterial.SetColor("_TintColor", TintColor);
            CanvasMaterial.SetFloat("_fade", value);
        }
    }
}
