/*
 * Drives a hint button and keeps a list of scene items that can be hinted. Init wires the button
 * and an injected HintViewController, so it must run before the other methods. Cooldown locks the
 * button and fills the progress clock over the cooldown time; when the fill ends, the button is
 * active again. DisplayHint only ever shows the first item in the list. Subclasses supply the
 * actions for a button press and for a shown hint.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PennyHunt;

namespace Alsanor.Adv5.Shared
{
    public class HintController
    {
        [Inject] public InjectionService InjectionService { protected get; set; }

        public SceneItem ItemToHint { get; private set; }
        public bool HintButtonIsActive { get; private set; }

        /// <summary>
        /// Kept free of duplicates, in the order items were added. Only index 0 is used for hints.
        /// </summary>
        private readonly List<SceneItem> itemsToHint = new List<SceneItem>();
        private float cooldown;
        private HintButtonView hintButtonView;
        private HintViewController hintViewController;
        private Sequence switchButtonStateSequence;
        private bool hintButtonIsCoolingDown;
        private Tweener cooldownAnimation;

        public void Init(HintButtonView hintButtonView, HintView hintView, float cooldown)
        {
            this.cooldown = cooldown;
            this.hintButtonView = hintButtonView;
            this.hintButtonView.HintButton.onClick.AddListener(OnHintButton);
            hintViewController = InjectionService.Inject<HintViewController>(new HintViewController());
            hintViewController.Init(hintView);
            SetHintButtonActive(true);
        }

        public void SetHintButtonInactive()
        {
            SetHintButtonActive(false);
        }

        public void Cooldown()
        {
            hintButtonIsCoolingDown = true;
            hintButtonView.HintButton.interactable = false;
            // Killing a running state sequence stops its own fill-to-0 tween on ProgressClock from
            // fighting the cooldown fill that starts next.
            KillSwitchButtonStateSequence();
            hintButtonView.ProgressClock.fillAmount = 0;
            // The linear ease fills the clock evenly. For example, with a cooldown of 10, the fill
            // reaches 0.5 after 5 seconds.
            cooldownAnimation = hintButtonView.ProgressClock.DOFillAmount(1, cooldown).SetEase(Ease.Linear).OnComplete(() =>
            {
                hintButtonIsCoolingDown = false;
                hintButtonView.HintButton.interactable = true;
                SetHintButtonActive(true);
            });
        }

        public void AddHint(SceneItem interactableComponent)
        {
            if (!itemsToHint.Contains(interactableComponent)) {
                itemsToHint.Add(interactableComponent);
            }
        }

        public void RemoveHint(SceneItem interactableComponent)
        {
            if (itemsToHint.Contains(interactableComponent)) {
                itemsToHint.Remove(interactableComponent);
            }
        }

        public void DisplayHint(Vector3 hintStartPosition)
        {
            // If the first item is not active, no hint is shown even when later items are active,
            // and ItemToHint keeps its earlier value.
            if (itemsToHint.Count > 0 && itemsToHint[0].IsActiveItem()) {
                ItemToHint = itemsToHint[0];
                hintViewController.DisplayHint(ItemToHint, hintStartPosition);
                DisplayHintAtItem(ItemToHint);
            }
        }

        public void Pause()
        {
            // Pause and Resume only act on a cooldown tween that exists and has not yet finished.
            if (cooldownAnimation != null && !cooldownAnimation.IsComplete()) {
                cooldownAnimation.Pause();
            }
        }

        public void Resume()
        {
            if (cooldownAnimation != null && !cooldownAnimation.IsComplete()) {
                cooldownAnimation.Play();
            }
        }

        /// <summary>
        /// Ends a running cooldown at once, so the button is ready now.
        /// </summary>
        public void ResetCooldown()
        {
            if (cooldownAnimation != null && !cooldownAnimation.IsComplete()) {
                cooldownAnimation.Complete();
            }
        }

        public void HideHints()
        {
            hintViewController.HideHints();
        }

        public void PulseHintObjects()
        {
            hintViewController.HighlightActiveHints();
        }

        public bool CanCoolDown()
        {
            // Returns true only when the button is inactive and no cooldown is running, so a
            // cooldown is not restarted in the middle of one.
            return !HintButtonIsActive && !hintButtonIsCoolingDown;
        }

        /// <summary>
        /// This is an empty hook; subclasses decide what happens at the hinted item.
        /// </summary>
        protected virtual void DisplayHintAtItem(SceneItem itemToHint)
        {
        }

        /// <summary>
        /// This is an empty hook. It is registered as the button's click listener in Init.
        /// </summary>
        protected virtual void OnHintButton()
        {
        }

        private void KillSwitchButtonStateSequence()
        {
            if (switchButtonStateSequence != null && switchButtonStateSequence.IsPlaying()) {
                switchButtonStateSequence.Kill(false);
            }
        }

        /// <summary>
        /// Switches the button's look and stores the new state. The icon fades and the clock drain
        /// are all inserted at time 0, so they run in parallel over 0.4 seconds.
        /// </summary>
        private void SetHintButtonActive(bool active)
        {
            HintButtonIsActive = active;
            hintButtonView.GlowingOrb.gameObject.SetActive(active);

            switchButtonStateSequence = DOTween.Sequence();

            // When the button is active, the on-icon fades to 1 and the off-icon fades to 0; when
            // it is inactive, the fades are reversed.
            var fadeInIcon = !active ? 0 : 1;
            var fadeOutIcon = !active ? 1 : 0;

            switchButtonStateSequence.Append(hintButtonView.HintIconOn.DOFade(fadeInIcon, 0.4f));
            switchButtonStateSequence.Insert(0,
                hintButtonView.HintIconOff.DOFade(fadeOutIcon, 0.4f));
            if (!active) {
                // Only the inactive state drains the progress clock back to 0 and stops the
                // particles.
                switchButtonStateSequence.Insert(0, hintButtonView.ProgressClock.DOFillAmount(0f, 0.4f).SetEase(Ease.Linear));
                hintButtonView.OrbParticles.Stop();
            }
            else {
                hintButtonView.OrbParticles.Play();
            }
            switchButtonStateSequence.Play();
        }
    }
}
