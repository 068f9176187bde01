/*
 * Geometry helpers for UI Images. They set alpha, derive the RectTransform pivot from the sprite's
 * pivot, and measure offsets and scale factors between a sprite and its rect. They also cap the
 * scale of island item images for each asset resolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core {
    public static class ImageExtension {
        
        /// <summary>
        /// Upper limit, per resolution, on the ratio of rect height to sprite height used by
        /// IsoItemImageScale. Only the SD and HD keys exist, so any other resolution string makes
        /// the lookup there throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, float> ScaleThreshold = new Dictionary<string, float>
        {
            {AssetBundleConstants.SD, 2.7f},
            {AssetBundleConstants.HD, 1.7f}
        };

        public static void Alpha(this Image image, float alpha) {
            var color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            image.color = color;
        }

        public static void ApplyPivot(this Image image) {
            if(image.sprite != null) {
                var size = image.rectTransform.sizeDelta;
                // sprite.pivot is in sprite pixels. Dividing it by sizeDelta times pixelsPerUnit
                // gives a pivot in the 0..1 range when the rect's size in units matches the
                // sprite's size in pixels.
                size *= image.sprite.pixelsPerUnit;
                image.rectTransform.pivot = new Vector2(image.sprite.pivot.x / size.x, image.sprite.pivot.y/ size.y);
            }
        }

        public static Vector2 GetCenterToPivot(this Image image) {
            if(image.sprite != null && image.preserveAspect) {

                float width = image.rectTransform.rect.width, height = image.rectTransform.rect.height;
                float controlRatio = width / height;
                
                float spriteWidth = image.sprite.rect.width, spriteHeight = image.sprite.rect.height;
                float spriteRatio = spriteWidth / spriteHeight;

                float scale;
                // With preserveAspect the sprite fills the rect along one axis. A sprite that is
                // relatively wider than the rect is fitted to the width, otherwise to the height.
                // Example: a 200x100 rect (ratio 2) with a 400x100 sprite (ratio 4) is fitted to
                // the width with scale 0.5.
                if(spriteRatio > controlRatio) {
                    scale = image.rectTransform.rect.width / image.sprite.rect.width;
                    // The pivot's offset from the sprite's center is measured in sprite pixels,
                    // then scaled into rect units.
                    return (image.sprite.pivot - image.sprite.rect.center) * scale;
                } else {
                    scale = image.rectTransform.rect.height / image.sprite.rect.height;
                    return (image.sprite.pivot - image.sprite.rect.center) * scale;
                }
            }
            // Without a sprite or without preserveAspect, the result is the vector from the rect's
            // center to its pivot in local space.
            return -image.rectTransform.rect.center;
        }

        public static float GetSpriteScale(this Image image) {
            var rect = image.rectTransform.rect;
            // The smaller of the two axis ratios, which is the factor at which the whole sprite
            // fits inside the rect.
            return Mathf.Min(rect.width / image.sprite.rect.width,
                image.rectTransform.rect.height / image.sprite.rect.height);
        }
        
        public static float GetRelativeScale(this Image image, SpriteRenderer reference) {
            // The larger of the two ratios, so the image scaled by it covers the renderer's world
            // bounds on both axes.
            return Mathf.Max(reference.bounds.size.x / image.rectTransform.rect.width,
                reference.bounds.size.y / image.rectTransform.rect.height);
        }

        public static Vector3 IsoItemImageScale(this Image image , string resolution , float scaleOverwrite = 1) {
            if(image.sprite == null) {
                return Vector3.one;
            }
            
            float threshold = ScaleThreshold[resolution];
            float scale = image.rectTransform.sizeDelta.y / image.sprite.rect.height;
            // Ratios above the threshold are inverted against it. Example: the HD threshold 1.7
            // with rect height 340 and sprite height 100 gives ratio 3.4, so scale is 1.7 / 3.4 =
            // 0.5. Ratios at or below the threshold keep scale 1.
            scale = scale > threshold ? threshold / scale : 1; 
            // Z keeps the current local scale; only x and y are replaced.
            var scaleVec = image.rectTransform.localScale;
            scaleVec.x = scale * scaleOverwrite;
            scaleVec.y = scale * scaleOverwrite;
            return scaleVec;
        }
        
        public static void SafeHideAndRemoveSpriteReference(this Image image)
        {
            if (image != null)
            {
                image.sprite = null;
                image.gameObject.SetActive(false);
            }
        }
    }
}
