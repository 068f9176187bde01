/*
 * Drives an IsoItemUIConnectableView, which holds three stacked item images (top, center, bottom)
 * and three matching ground images. Set fills and shows only those item parts whose sprite is
 * non-null, then activates the whole view. SetGround puts one sprite on all three ground images.
 * Reset clears all six sprites and hides all six images. The desaturation setter sends one value
 * to all six images and derives a weaker overlay from it.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class IsoItemUIConnectableController : IDisposable
    {
        private readonly IsoItemUIConnectableView view;

        public IsoItemUIConnectableController(IsoItemUIConnectableView view)
        {
            this.view = view;
        }

        /// <summary>
        /// This property is write-only. It pushes the same desaturation to every item and ground
        /// image.
        /// </summary>
        public float desaturation
        {
            set
            {
                view.bottom.desaturation = view.center.desaturation = view.top.desaturation = value;
                view.topGround.desaturation = view.centerGround.desaturation =
                    view.bottomGround.desaturation = value;
                
                // Item images get 20% of the value as overlay and ground images get 30%, so a
                // value of 1 gives 0.2 and 0.3.
                view.bottom.overlayIntensity = view.center.overlayIntensity = view.top.overlayIntensity =  0.2f * value;
                view.topGround.overlayIntensity = view.centerGround.overlayIntensity = view.bottomGround.overlayIntensity =  0.3f * value;
            }
        }
        
        public void Set(Sprite top, Sprite center, Sprite bottom)
        {
            // A null sprite leaves that part as it was, keeping its old sprite and its active
            // state. Call Reset first if a part must disappear.
            if (top != null)
            {
                view.top.sprite = top;
                view.top.SetNativeSize();
                view.top.ApplyPivot();
                view.top.gameObject.SetActive(true);
            }

            if (center != null)
            {
                view.center.sprite = center;
                view.center.SetNativeSize();
                view.center.ApplyPivot();
                view.center.gameObject.SetActive(true);
            }

            if (bottom != null)
            {
                view.bottom.sprite = bottom;
                view.bottom.SetNativeSize();
                view.bottom.ApplyPivot();
                view.bottom.gameObject.SetActive(true);
            }

            view.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Unlike Set, this checks nothing for null and does not resize to native size. All three
        /// ground images are activated whatever sprite is passed.
        /// </summary>
        public void SetGround(Sprite groundSprite)
        {
            view.topGround.sprite = view.bottomGround.sprite = view.centerGround.sprite = groundSprite;
            
            view.topGround.gameObject.SetActive(true);
            view.centerGround.gameObject.SetActive(true);
            view.bottomGround.gameObject.SetActive(true);
            
            view.topGround.ApplyPivot();
            view.centerGround.ApplyPivot();
            view.bottomGround.ApplyPivot();
        }
        
        public void Reset()
        {
            // Reset hides the parts but not view.gameObject, which Set switches on.
            view.top.sprite = view.bottom.sprite = view.center.sprite = null;
            view.topGround.sprite = view.bottomGround.sprite = view.centerGround.sprite = null;

            view.top.gameObject.SetActive(false);
            view.center.gameObject.SetActive(false);
            view.bottom.gameObject.SetActive(false);
            
            view.topGround.gameObject.SetActive(false);
            view.centerGround.gameObject.SetActive(false);
            view.bottomGround.gameObject.SetActive(false);
        }
        
        public void UpdateLayout()
        {
            RectTransform rt = view.transform as RectTransform;
            
            rt.CenterOnChildren();
        }
        
        public void Dispose()
        {
        }
    }
}
