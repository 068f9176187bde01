/*
 * Drives a badge image that flies to a presenting spot and then shows loading. Init places the
 * badge, matches its pivot to the sprite and creates a download indicator on the badge's progress
 * image. The other methods move it, punch-scale it and fire animator triggers. Reset returns the
 * view to a hidden, empty state. Hide and Dispose both dispose the indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Adv5.Core;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Landmark {
    public class FlyingLevelBadgeController : IDisposable {
        /// <summary>
        /// Trigger names are hashed once per instance, so SetTrigger does not hash strings on every
        /// call.
        /// </summary>
        private readonly int FlyingBadgeEmpasizeTrigger = Animator.StringToHash("badge_emphasize");
        private readonly int FlyingBadgeDeemphasizeTrigger = Animator.StringToHash("badge_deemphasize");
        private readonly int FlyingBadgeResetTrigger = Animator.StringToHash("badge_reset");
        private readonly int FlyingBadgeHideTrigger = Animator.StringToHash("badge_hide");
        private readonly int FlyingBadgeSpinnerShowTrigger = Animator.StringToHash("spinner_show");
        private readonly int FlyingBadgeSpinnerResetTrigger = Animator.StringToHash("spinner_reset");
        private readonly int FlyingBadgeGlowShowTrigger = Animator.StringToHash("glow_show");
        private readonly int FlyingBadgeGlowHideTrigger = Animator.StringToHash("glow_hide");
        private readonly int FlyingBadgeGlowResetTrigger = Animator.StringToHash("glow_reset");

        private readonly FlyingLevelBadgeView view;

        private DownloadIndicatorController downloadIndicatorController;

        /// <summary>
        /// Null until Init runs.
        /// </summary>
        public DownloadIndicatorController DownloadIndicatorController => downloadIndicatorController;

        public FlyingLevelBadgeController(FlyingLevelBadgeView view) {
            this.view = view;
        }

        public void Init(Sprite imageSprite, Vector3 spawnPosition) {
            view.FlyingLevelBadgeImage.sprite = imageSprite;
            view.transform.position = spawnPosition;
            // Turns the sprite's pixel pivot into a normalised one, so the image sits on the spawn
            // point the way the sprite is drawn. A 200 by 100 sprite with pivot (100, 25) gives
            // (0.5, 0.25).
            view.FlyingLevelBadgeImage.rectTransform.pivot = new Vector2(
                imageSprite.pivot.x / imageSprite.rect.width,
                imageSprite.pivot.y / imageSprite.rect.height);
            view.FlyingLevelBadgeImage.rectTransform.anchoredPosition = new Vector2(0, 0);

            downloadIndicatorController = new DownloadIndicatorController(view.FlyingLevelBadgeLoadingProgress);
        }

        public IEnumerator MoveFlyingBadgeToPresentingPosition(Vector3 targetPosition) {
            #pragma warning disable 162
            // Moves over half a second, then holds two seconds before the returned routine ends.
            return view.transform
                .DOMove(targetPosition, 0.5f)
                .Await()
                .ContinueWith(() =>
                    Coroutines.Coroutines.Yield(AwaitConstants.WaitTwoSeconds));
            #pragma warning restore 162
        }

        public IEnumerator StartWithPunch() {
            view.gameObject.SetActive(true);
            StartShiningFlyingBadge();
            // Punches the scale by 0.5 on each axis over half a second with one vibration, then
            // switches the animator to the emphasised state.
            return view.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f),
                    0.5f, 1, 1f)
                .Await()
                .ContinueWith(() => {
                    view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeEmpasizeTrigger);
                });
        }

        private void StartShiningFlyingBadge() {
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeGlowShowTrigger);
        }

        public void ShowLoadingSpinner() {
            // Fades the background in over one second while the animator swaps emphasis and glow
            // for the spinner.
            view.FlyingBadgeLoadingBackground.DOFade(1f, 1f);
            view.FlyingLevelBadgeLoadingSpinner.SetActive(true);
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeDeemphasizeTrigger);
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeSpinnerShowTrigger);
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeGlowHideTrigger);
        }

        public void Reset() {
            // Only the alpha is cleared, so the background keeps its colour for the next fade-in.
            view.FlyingBadgeLoadingBackground.color =
                view.FlyingBadgeLoadingBackground.color.GetColorWithAlpha(0f);
            view.FlyingLevelBadgeLoadingProgress.fillAmount = 0f;
            view.transform.transform.localScale = Vector3.one;

            // Fires the three reset triggers before the object is deactivated.
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeResetTrigger);
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeGlowResetTrigger);
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeSpinnerResetTrigger);
            view.gameObject.SetActive(false);
        }

        public void Hide() {
            view.FlyingLevelBadgeAnimator.SetTrigger(FlyingBadgeHideTrigger);
            // Disposing here ends progress updates when the badge leaves. Dispose repeats it for
            // the case where Hide never ran.
            downloadIndicatorController.SafeDispose();
        }

        public void Dispose() {
            downloadIndicatorController.SafeDispose();
        }
    }
}
