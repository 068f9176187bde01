using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject {
    /// <summary>
    /// One star of the highscore's star bar: its fill shows the progress towards the star (the
    /// boost fill the part a star boost added), it plays its filled animation once full, and while
    /// it is the star being filled it drives the shared tooltip, which moves on to the next star
    /// when this one fills up. The star being filled is where the score particles fly.
    /// </summary>
    public class StarViewController : IDisposable {
        const float FillDuration = 0.5f;
        readonly int FilledTrigger = Animator.StringToHash("filled");

        /// <summary>
        /// The star the score particles fly to: the one being filled.
        /// </summary>
        public static StarView CurrentParticleTarget { get; set; }

        StarView view;
        StarView nextStar;
        StarTooltipController tooltip;
        float baseProgress;
        float progress;

        public void Init(StarView view, StarView nextStar, float value, StarTooltipController tooltip, bool isCurrent) {
            this.view = view;
            this.nextStar = nextStar;
            this.tooltip = tooltip;
            baseProgress = value;
            progress = value;
            SetFills(value, value);
            if (isCurrent) {
                CurrentParticleTarget = view;
                tooltip.Init(view.TooltipAnchor);
                tooltip.UpdateProgress(value);
            }
        }

        /// <summary>
        /// A star already full at the start shows as filled.
        /// </summary>
        public void InitStarAnimation() {
            if (progress >= 1f) {
                view.Animator.SafeSetTrigger(FilledTrigger);
            }
        }

        /// <summary>
        /// Adds a star boost's progress on top of the base progress.
        /// </summary>
        public void FillUpBoostProgress(float value) {
            UpdateTooltip(value, true);
            progress = value;
            SetFills(baseProgress, value);
        }

        /// <summary>
        /// Fills the star up to the percentage over half a second; nothing happens when it is
        /// there already.
        /// </summary>
        public IEnumerator UpdateStarBar(float percentage, bool booster = false) {
            var start = progress;
            var target = Mathf.Clamp01(percentage);
            if (target <= start) {
                yield break;
            }

            CurrentParticleTarget = view;
            var elapsed = 0f;
            while (elapsed < FillDuration) {
                elapsed += Time.deltaTime;
                var value = Mathf.Lerp(start, target, Mathf.Clamp01(elapsed / FillDuration));
                SetFills(booster ? baseProgress : value, value);
                UpdateTooltip(value, booster);
                yield return null;
            }

            progress = target;
            if (!booster) {
                baseProgress = target;
            }

            if (target >= 1f) {
                view.Animator.SafeSetTrigger(FilledTrigger);
                tooltip.Move(nextStar);
            }
        }

        /// <summary>
        /// The star as the round left it, without animation.
        /// </summary>
        public void InitFinalState(float baseValue, float boostValue, bool isCurrent) {
            baseProgress = baseValue;
            progress = Mathf.Max(baseValue, boostValue);
            SetFills(baseValue, progress);
            InitStarAnimation();
            if (isCurrent) {
                CurrentParticleTarget = view;
                tooltip.Init(view.TooltipAnchor);
                tooltip.UpdateProgress(baseValue);
                tooltip.UpdateBoosterProgress(progress - baseValue);
            }
        }

        void UpdateTooltip(float value, bool booster) {
            if (CurrentParticleTarget != view) {
                return;
            }

            if (booster) {
                tooltip.UpdateBoosterProgress(value - baseProgress);
            } else {
                tooltip.UpdateProgress(value);
            }
        }

        void SetFills(float baseValue, float boostValue) {
            view.Fill.fillAmount = baseValue;
            view.BoostFill.fillAmount = boostValue;
        }

        public void Dispose() {
            if (CurrentParticleTarget == view) {
                CurrentParticleTarget = null;
            }
        }
    }
}
