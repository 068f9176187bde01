/*
 * Positions and labels the star tooltip: progress texts, visibility through CanvasGroup alpha, and
 * a horizontal tween to the next star that also changes where star particles fly.
 */
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject {
    public class StarTooltipController {
        const float TooltipTweenDuration = 0.4f;
        readonly StarTooltipView view;

        public StarTooltipController(StarTooltipView tooltipView) {
            view = tooltipView;
        }

        public void Init(RectTransform anchorTransform) {
            UpdateBoosterProgress(0);

            // Only x follows the anchor; the tooltip keeps its own y and z.
            view.transform.position = new Vector3(
                anchorTransform.position.x,
                view.transform.position.y,
                view.transform.position.z
            );
        }

        public void UpdateProgress(float progress) {
            view.Text.text = $"{Mathf.FloorToInt(progress * 100)}%";
        }

        public void UpdateBoosterProgress(float progress) {
            // Floors the value, so 0.999 shows "+ 99%", and any value under 0.01 gives 0, which
            // clears the booster text.
            int extraPercent = Mathf.FloorToInt(progress * 100);
            
            if (extraPercent == 0) {
                view.BoosterText.text = string.Empty;
            } else {
                view.BoosterText.text = $"+ {extraPercent}%";
            }
        }

        public void Hide() {
            view.CanvasGroup.alpha = 0;
        }

        public void Display() {
            view.CanvasGroup.alpha = 1;
        }

        public void Move(StarView nextStar) {
            if (nextStar != null) {
                view.Text.text = "0%";
                // Each tween update sets the shared CurrentParticleTarget to nextStar. With no
                // next star, the tooltip hides instead.
                view.transform.DOMoveX(nextStar.TooltipAnchor.position.x, TooltipTweenDuration, false)
                    .OnUpdate(() => { StarViewController.CurrentParticleTarget = nextStar; });
            } else {
                Hide();
            }
        }
    }
}
