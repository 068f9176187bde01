/*
 * Turns an array of per-star fill values into star visuals, one star view per value at the same
 * index, so StarViews needs at least as many entries as the array. Partial values are pulled away
 * from the extremes, they decide which foreground and background images show and how far the
 * foreground fills, and the last star with any fill is enlarged. Every call resets each handled
 * star's scale and image type first, so repeated calls start clean.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class SceneBrowserStarBarViewController
    {
        private readonly SceneBrowserStarBarView view;

        /// <summary>
        /// Partial values are kept inside [0.15, 0.85], so a nearly full star never looks full and
        /// a nearly empty one stays visible.
        /// </summary>
        private const float VisualMaxValue = 0.85f;
        private const float VisualMinValue = 0.15f;
        private const float ActiveScaleValue = 1.25f;

        public SceneBrowserStarBarViewController(SceneBrowserStarBarView view)
        {
            this.view = view;
        }

        public void SetStarsAmount(float[] starsAmount)
        {
            // Index of the last star with a positive value, which is enlarged at the end; it stays
            // -1 for an empty or all-zero array, so none grows.
            int active = -1;

            for (int i = 0; i < starsAmount.Length; i++)
            {
                float starAmount = starsAmount[i];
                // Example: 0.9 becomes 0.85 and 0.05 becomes 0.15, while exactly 0 and values of 1
                // or more are left alone.
                if (starAmount >= VisualMaxValue && starAmount < 1f) starAmount = VisualMaxValue;
                else if (starAmount > 0f && starAmount < VisualMinValue) starAmount = VisualMinValue;

                // A previous call may have enlarged a different star, so scale goes back to normal
                // first.
                view.StarViews[i].StarImage.transform.localScale = Vector3.one;
                view.StarViews[i].StarImageBG.transform.localScale = Vector3.one;

                view.StarViews[i].StarImageBG.enabled = starAmount < 1f;
                view.StarViews[i].StarImage.enabled = starAmount != 0f;
                
                // Full stars stay Simple; only partial stars are switched to Filled, in
                // NormalFill.
                view.StarViews[i].StarImage.type = Image.Type.Simple;

                if (starAmount > 0f && starAmount < 1f)
                {
                    NormalFill(view.StarViews[i], starAmount);
                }

                if (starAmount > 0f)
                {
                    active = i;
                }
            }

            if (active >= 0)
            {
                view.StarViews[active].StarImage.transform.localScale = Vector3.one * ActiveScaleValue;
                view.StarViews[active].StarImageBG.transform.localScale = Vector3.one * ActiveScaleValue;
            }
        }

        /// <summary>
        /// Sets the star to a Filled image showing the given fraction; its enable flags match what
        /// SetStarsAmount already set.
        /// </summary>
        private void NormalFill(SceneBrowserStarView view, float fillAmount)
        {
            view.StarImageBG.enabled = fillAmount < 1f;
            view.StarImage.enabled = fillAmount != 0f;
            
            if (fillAmount >= 1f)
            {
                view.StarImage.type = Image.Type.Simple;
            }
            else
            {
                view.StarImage.type = Image.Type.Filled;
                view.StarImage.fillAmount = fillAmount;
            }
        }
    }
}
