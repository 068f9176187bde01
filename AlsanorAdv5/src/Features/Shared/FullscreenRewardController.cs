/*
 * Plays a fullscreen reward celebration over a popup and waits for the player to dismiss it.
 * ShowAndAwait chains three steps: Prepare hides the HUD and blurs every camera for the popup root
 * type, then ShowReward runs, then PostRewardAction shows the HUD again. Subclasses override these
 * steps. ShowReward hides the underlying popup and activates the animator. It then waits until the
 * button has triggered the hide animation and the animation event fires, which restores the popup
 * and completes the wait.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Features.Shared
{
    public class FullscreenRewardController
    {
        /// <summary>
        /// Hashed once, so each tap sets the trigger without hashing the name again.
        /// </summary>
        private static readonly int RewardCelebrationHideTrigger = Animator.StringToHash("hide");
        
        private readonly FullscreenRewardView view;
        private readonly CanvasGroup popup;
        protected readonly Type popupRootType;
        /// <summary>
        /// Shared wait handle that ShowReward resets each time and the animation event completes.
        /// </summary>
        private readonly WaitForCompletion waitForCompletion = new WaitForCompletion();
        
        [Inject] public HudController HudController { private get; set; }
        [Inject] public BlurController BlurController { protected get; set; }
        [Inject] public AudioService AudioService { private get; set; }

        public FullscreenRewardController(FullscreenRewardView view, CanvasGroup underlayingPopup, Type underlayingPopupRootType)
        {
            this.view = view;
            popup = underlayingPopup;
            popupRootType = underlayingPopupRootType;
        }
        
        public void SetLocalizedText(string title, string subtitle, string button)
        {
            view.RewardTitleText.text = title;
            view.RewardSubtitleText.text = subtitle;
            view.FullscreenRewardButtonText.text = button;
        }
        
        public IEnumerator ShowAndAwait()
        {
            return Prepare()
                .ContinueWith(ShowReward)
                .ContinueWith(PostRewardAction);
        }
        
        protected virtual IEnumerator Prepare()
        {
            return HudController.Hide().ContinueWith(() =>
            {
                return BlurController.BlurAndAwait(BlurCamera.All, popupRootType);
            });
        }
        
        protected virtual IEnumerator ShowReward()
        {
            // Reset before the handlers are attached, so an earlier completion can't end this wait
            // at once.
            waitForCompletion.Reset();
            
            SetupRewardButtonAction();
            SetupAnimationFinishedAction();

            popup.SetVisible(false);
            
            view.FullscreenRewardAnimator.gameObject.SetActive(true);
            AudioService.PlaySFX(AudioId.end_round_claim_five_starbox);
            return waitForCompletion.Await();
        }
        
        private void SetupRewardButtonAction()
        {
            view.FullscreenRewardButton.onClick.AddListener(() =>
            {
                view.FullscreenRewardAnimator.SetTrigger(RewardCelebrationHideTrigger);
                // Removing all listeners makes a second tap do nothing, but it also drops any
                // other runtime listener on the button.
                view.FullscreenRewardButton.onClick.RemoveAllListeners();
            });
        }
        
        private void SetupAnimationFinishedAction()
        {
            view.AnimationEventDispatcher.OnAction += () =>
            {
                view.FullscreenRewardAnimator.gameObject.SetActive(false);
                popup.SetVisible(true);
                view.AnimationEventDispatcher.SafeDispose();
                // Completing here resumes the Await returned by ShowReward, which lets
                // PostRewardAction run.
                waitForCompletion.Complete();
            };
        }
        
        protected virtual IEnumerator PostRewardAction()
        {
            return HudController.Display();
        }
    }
}
