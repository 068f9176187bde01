/*
 * Layout helpers for RectTransforms. They change the pivot without moving the rect on screen,
 * stretch a child to fill a container, and set single fields of the anchored position or size.
 * They also compute the bounds of active children and recenter a rect on them. Most setters return
 * silently when the transform is null.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core {
    public static class RectTransformExtensions {
        
        public static void SetPivot(this RectTransform rectTransform, Vector2 pivot) {
            if(rectTransform == null) {
                return;
            }
            var size = rectTransform.sizeDelta;
            // Moving the pivot shifts the drawn rect by deltaPivot times size, so localPosition is
            // moved back by that amount. Example: size 100x50 going from pivot (0.5,0.5) to (0,0)
            // moves the position by (-50,-25), and the rect stays in place. sizeDelta equals the
            // rect size only when the anchors coincide.
            var deltaPivot = rectTransform.pivot - pivot;
            var deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
            rectTransform.pivot = pivot; // set pivot after we calculate deltaPosition
            rectTransform.localPosition -= deltaPosition;
        }

        public static void AddToContainerInCenter(this RectTransform current, RectTransform container) {
            current.SetParent(container, false);
            // Anchors spanning 0..1 with zero sizeDelta and zero anchoredPosition make the rect
            // match the container exactly. SetParent with false keeps local values rather than the
            // world placement.
            current.anchorMin = Vector2.zero;
            current.anchorMax = Vector2.one;
            current.pivot = Vector2.one * 0.5f;
            current.anchoredPosition = Vector2.zero;
            current.sizeDelta = Vector2.zero;
        }
        
        public static void SetAnchorX(this RectTransform rectTransform, float x) {
            if(rectTransform == null) {
                return;
            }
            var position = rectTransform.anchoredPosition;
            position.x = x;
            rectTransform.anchoredPosition = position;
        }
        
        public static void SetAnchorY(this RectTransform rectTransform, float y) {
            if(rectTransform == null) {
                return;
            }
            var position = rectTransform.anchoredPosition;
            position.y = y;
            rectTransform.anchoredPosition = position;
        }

        /// <summary>
        /// This sets sizeDelta.x, which is the width itself only when the anchors are not
        /// stretched; otherwise it is added to the anchor span.
        /// </summary>
        public static void SetDeltaWidth(this RectTransform rectTransform, float width) {
            if(rectTransform == null) {
                return;
            }
            var delta = rectTransform.sizeDelta;
            delta.x = width;
            rectTransform.sizeDelta = delta;
        }

        public static Bounds CalculateLocalChildBounds(this RectTransform rectTransform) {
            Bounds bounds = new Bounds();
            if(rectTransform.childCount > 0) {
                // Only active children count. Each child's rect center is its localPosition plus
                // the offset from pivot to center; for example, width 100 with pivot x 0 adds 50.
                foreach(RectTransform child in rectTransform) {
                    if(child.gameObject.activeSelf) {
                        var position = new Vector3((.5f - child.pivot.x) * child.rect.width,
                            (.5f - child.pivot.y) * child.rect.height, 0);
                        var childBounds = new Bounds(child.localPosition + position,
                            new Vector3(child.rect.width, child.rect.height, 0));
                        
                        // The first active child seeds the bounds, so the default zero-size bounds
                        // at the origin is not enclosed. With no active children, an empty bounds
                        // at the origin is returned.
                        if(bounds.size == Vector3.zero) {
                            bounds = childBounds;
                        } else {
                            bounds.Encapsulate(childBounds);
                        }
                    }
                    
                }    
            }
            return bounds;
        }

        public static void CenterOnChildren(this RectTransform rectTransform) {
            var bounds = rectTransform.CalculateLocalChildBounds();
            // This expression reduces to bounds.center, the children's center in this transform's
            // local space.
            var offset = rectTransform.position - (rectTransform.position - bounds.center);
            
            // The rect is sized to the children's bounds and ends at zero local position. Each
            // child is then shifted by the same center offset so the children keep their layout
            // inside the resized rect.
            rectTransform.sizeDelta = new Vector2(bounds.size.x, bounds.size.y);
            rectTransform.position = new Vector2(bounds.center.x, bounds.center.y);
            rectTransform.transform.localPosition = Vector3.zero;
            foreach(Transform rect in rectTransform) {
                rect.transform.localPosition -= offset;
            }   
        }
    }
}
