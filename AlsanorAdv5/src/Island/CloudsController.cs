/*
 * Renders a low-resolution mask of the cloud area through the regions view's cloud camera and
 * feeds it to a per-controller copy of the cloud material, which is assigned to every sub-island
 * mesh. Init must run first: it makes the camera clear to transparent black, see only the cloud
 * mask layer and centre on the boundary collider. SetDirty creates the mask texture and material
 * on its first call and flags a redraw. Update turns that flag into one enabled camera update, but
 * only while the isometric camera is enabled. Dispose releases the temporary texture and detaches
 * it from the camera.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class CloudsController : IDisposable
    {
        private static readonly int MaskTex = Shader.PropertyToID("_MaskTex");
        private static readonly int CloudWorldRect = Shader.PropertyToID("_CloudWorldRect");
        private static readonly Color ClearColor = new Color(0f, 0f, 0f, 0f);
        private const RenderTextureFormat TextureFormat = RenderTextureFormat.RGB565;
        private const RenderTextureFormat FallbackTextureFormat = RenderTextureFormat.Default;
        private IsometryRegionsView view;
        private RenderTexture renderTexture;
        private Camera isoCamera;
        private Material cloudMaterial;
        /// <summary>
        /// Boundary offset and size packed as (x, y, width, height) for the material's
        /// _CloudWorldRect.
        /// </summary>
        private Vector4 cloudRect;
        private bool dirty;
        
        private const int Downscale = 8;


        public void Init(IsometryRegionsView regionsView, Camera isometricCamera)
        {
            view = regionsView;
            isoCamera = isometricCamera;

            view.CloudCamera.backgroundColor = ClearColor;
            view.CloudCamera.clearFlags = CameraClearFlags.SolidColor;
            view.CloudCamera.cullingMask = (int)view.CloudMaskLayer;

            var pos = view.CloudBoudries.offset;
            var size = view.CloudBoudries.size;
            cloudRect = new Vector4(pos.x, pos.y,size.x, size.y);
            
            // Half the boundary height as orthographic size makes the view span exactly the
            // boundary height; for example, a height of 400 gives a size of 200.
            view.CloudCamera.transform.localPosition = new Vector3(pos.x, pos.y, -1000);
            view.CloudCamera.orthographicSize = size.y * 0.5f;
        }

        public void SetDirty() {
            dirty = true;
            
            if (renderTexture == null) {
                var textureSize = view.CloudBoudries.size;
                // Integer division shrinks the mask eightfold per axis after the cast truncates
                // fractions; for example, a 1000 x 600 boundary gives a 125 x 75 texture.
                var sizeX = (int)textureSize.x / Downscale;
                var sizeY = (int)textureSize.y / Downscale;

                renderTexture = RenderTexture.GetTemporary(sizeX, sizeY, 0, GetTextureFormat());
                renderTexture.autoGenerateMips = false;
                view.CloudCamera.targetTexture = renderTexture;

                // set masked cloud material to cloud area
                cloudMaterial = UnityEngine.Object.Instantiate(view.CloudMaterial);
                cloudMaterial.SetTexture(MaskTex, renderTexture);
                cloudMaterial.SetVector(CloudWorldRect, cloudRect);

                view.SubIslandViews.ForEach(subIsland =>
                {
                    subIsland.SubRegionMeshRenderer.sharedMaterial = cloudMaterial;
                    subIsland.SubRegionMeshRenderer.enabled = true;
                    subIsland.SubRegionMeshRenderer.gameObject.SetActive(true);
                });
            }
        }

        public void Update() {
            if (view.CloudCamera != null && isoCamera != null && isoCamera.enabled) {
                // The camera renders only on updates that follow a SetDirty, so an unchanged mask
                // is not redrawn.
                view.CloudCamera.enabled = dirty;
                dirty = false;
            }
        }

        public void Dispose() {
            if (renderTexture != null) {
                renderTexture.DiscardContents();
                RenderTexture.ReleaseTemporary(renderTexture);
                renderTexture = null;                
            }

            if (view.CloudCamera != null) {
                view.CloudCamera.targetTexture = null;
            }
        }

        private static RenderTextureFormat GetTextureFormat() {
            return SystemInfo.SupportsRenderTextureFormat(TextureFormat) ? TextureFormat : FallbackTextureFormat;
        }
    }
}
