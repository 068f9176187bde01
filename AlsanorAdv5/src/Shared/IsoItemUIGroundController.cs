/*
 * Controls a ground display whose footprint grows with an item's size. The `first` image is always
 * shown, and the Size2, Size3 or Size4 lists add more images. SetGroundSprite applies one sprite
 * to first and to every image in Size4. SetItemSize shows the images for a size, then re-fits the
 * view's rect around its children so that the rect's pivot sits on the Pivot marker. Dispose
 * clears the sprites on first and on Size4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class IsoItemUIGroundController : IDisposable
    {
        private readonly IsoItemUIGroundView view;

        public IsoItemUIGroundController(IsoItemUIGroundView view)
        {
            this.view = view;
        }

        public float desaturation
        {
            set
            {
                view.first.desaturation = value;
                view.first.overlayIntensity =  0.3f * value;

                // Only the Size4 list is touched here. The Size2 and Size3 lists are not iterated.
                view.Size4.ForEach(i =>
                {
                    i.desaturation = value;
                    i.overlayIntensity =  0.3f * value;
                });
            }
        }
        
        public void SetGroundSprite(UnityEngine.Sprite sprite)
        {
            // The skip is decided by the first image alone. The Size4 images are assumed to
            // already hold the same sprite.
            if (view.first.sprite == sprite)
            {
                return;
            }

            view.first.sprite = sprite;
            view.first.SetNativeSize();
            view.first.ApplyPivot();

            view.Size4.ForEach(image =>
            {
                image.sprite = sprite;
                image.SetNativeSize();
                image.ApplyPivot();
            });
        }

        public void SetItemSize(int size)
        {
            view.first.gameObject.SetActive(true);
            // Every Size4 image is hidden before the chosen list is shown. Any size other than 2,
            // 3 or 4 leaves only first visible.
            view.Size4.ForEach(i => i.gameObject.SetActive(false));
            
            switch (size)
            {
                case 2:
                    view.Size2.ForEach(i => i.gameObject.SetActive(true));
                    break;
                case 3:
                    view.Size3.ForEach(i => i.gameObject.SetActive(true));
                    break;
                case 4:
                    view.Size4.ForEach(i => i.gameObject.SetActive(true));
                    break;
            }

            CenterChildrenKeepPivot();
        }
        
        /// <summary>
        /// The children are detached while the rect changes, so they stay put in world space. The
        /// rect is then resized to the children's bounds and centred on them. Next, its pivot is
        /// moved by the offset to view.Pivot divided by the rect's size. For example, a width of
        /// 200 with shift.x 50 turns pivot.x 0.5 into 0.25. Finally the old localPosition is
        /// restored and the children are reattached.
        /// </summary>
        private void CenterChildrenKeepPivot()
        {
            RectTransform myTransform = view.transform as RectTransform;
            Bounds childBounds = myTransform.CalculateLocalChildBounds();
            UnityEngine.Vector3 pos = myTransform.localPosition;

            List<UnityEngine.Transform> children = view.transform.Cast<UnityEngine.Transform>().ToList();
            // worldPositionStays is true, so the children stay where they are on screen while
            // their parent's pivot, size and position change.
            children.ForEach(child => { child.SetParent(view.transform.parent, true); });

            myTransform.pivot = UnityEngine.Vector2.one * 0.5f;
            myTransform.sizeDelta = new UnityEngine.Vector2(childBounds.size.x, childBounds.size.y);
            myTransform.position = myTransform.position + childBounds.center;

            UnityEngine.Vector3 shift = myTransform.position - view.Pivot.position;

            myTransform.pivot = new UnityEngine.Vector2(
                myTransform.pivot.x - shift.x / myTransform.sizeDelta.x,
                myTransform.pivot.y - shift.y / myTransform.sizeDelta.y
            );

            // With the new pivot set, restoring the saved localPosition puts the pivot point,
            // which now lies over the Pivot marker, at the view's original spot.
            myTransform.localPosition = pos;
            
            children.ForEach(child => { child.SetParent(view.transform, true); });
        }
        /// <summary>
        /// Only first and Size4 lose their sprites here, matching the images that SetGroundSprite
        /// fills.
        /// </summary>
        public void Dispose()
        {
            view.first.sprite = null;
            view.Size4.ForEach(i => i.sprite = null);
        }

        public void SetActive(bool value)
        {
            view.gameObject.SetActive(value);
        }

        public void SetLocalPosition(UnityEngine.Vector3 pos)
        {
        view.transform.localPosition = pos;
        }
    }
}
