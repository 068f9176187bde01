/*
 * Drives one milestone reward card: it fills the card with rewards and progress, animates the
 * progress bar and count, and runs the sequences for picking and claiming a reward. Init must run
 * first. It stores the rewards, builds a TokenEventRewardController for either the plain view or
 * the two-reward choice view, and subscribes to the card's animation event dispatcher. Each wait
 * on an animator trigger finishes when that dispatcher raises OnAction, through the shared
 * waitForAnimationCompleted, which is reset after every wait. PickRewardSequence yields a reward
 * index, and GetRewardClaimedSequence takes that index to show the claimed sequence. Dispose
 * releases any pending wait, unsubscribes and disposes the inner reward controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventMilestoneRewardCardViewController : IDisposable
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        private readonly TokenEventMilestoneRewardCardView cardView;
        private readonly List<RewardController> rewardControllers = new List<RewardController>();
        /// <summary>
        /// Completed by CompleteAnimation whenever the card's animator raises an animation event;
        /// every WaitForAnimation call awaits this same object.
        /// </summary>
        private readonly WaitForCompletion waitForAnimationCompleted = new WaitForCompletion();
        private TokenEventRewardController rewardViewController;

        public List<RewardController> RewardControllers
        {
            get { return rewardControllers; }
        }

        public TokenEventMilestoneRewardCardViewController(TokenEventMilestoneRewardCardView view)
        {
            cardView = view;
        }

        public void Init(IEnumerable<RewardController> rewards, string progressText, float initialProgress,
            string claimStampText)
        {
            SetRewards(rewards);
            SetProgress(progressText, initialProgress, claimStampText);
            // Events from the card's animator finish the pending WaitForAnimation; Dispose removes
            // this handler.
            cardView.AnimationEventDispatcher.OnAction += CompleteAnimation;
        }

        public void Dispose()
        {
            // Completing before resetting releases any coroutine still waiting on an animation, so
            // it does not stay suspended once the card is torn down.
            waitForAnimationCompleted.Complete();
            waitForAnimationCompleted.Reset();
            cardView.AnimationEventDispatcher.OnAction -= CompleteAnimation;
            this.rewardControllers.Clear();
            this.rewardViewController.SafeDispose();
        }

        public void PlayCooldownAnimation(bool isClaimed)
        {
            // A claimed milestone plays the burst animation; an unclaimed one plays the missed
            // animation.
            cardView.Animator.SetTrigger(!isClaimed
                ? TimeLimitedEventPopupConstants.MissedAnimation
                : TimeLimitedEventPopupConstants.BurstAnimation);
        }

        public Sequence UpdateProgressBar(float progress)
        {
            var result = DOTween.Sequence();
            // The fill tweens linearly to progress over 0.75 s. When it finishes, a full bar
            // (progress of 1 or more) swaps the progress text for the check mark, the same rule
            // that SetProgress applies.
            result.Append(cardView.ProgressFill.DOFillAmount(progress, 0.75f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (cardView.ProgressCheckMark != null)
                {
                    cardView.ProgressText.gameObject.SetActive(progress < 1f);
                    cardView.ProgressCheckMark.SetActive(progress >= 1f);
                }
            }));
            return result;
        }

        public Tween UpdateProgressText(int start, int end, string str)
        {
            // Tweens a local integer from start to end over 0.75 s, matching the bar's duration,
            // and writes it into the {0} slot of str on every update. For example, 3 to 5 with
            // "{0}/10" shows 3/10, then 4/10, then 5/10.
            return DOTween.To(() => start, x => start = x, end, 0.75f)
                .OnUpdate(() =>
                {
                    cardView.ProgressText.text = string.Format(str, start);
                });
        }

        /// <summary>
        /// Yields the index of the picked reward. In fullscreen mode it shows the first reward and
        /// yields 0. With zero or one reward it yields 0 at once. Otherwise it runs the interactive
        /// choice sequence.
        /// </summary>
        public IEnumerator<int> PickRewardSequence(bool showFullscreen)
        {
            if (showFullscreen)
            {
                var rewardController = rewardControllers[0];
                var showFullscreenReward = InjectionService.Inject(new ShowTokenEventFullscreenReward(rewardController));
                return showFullscreenReward.Execute().ContinueWith(() => 0);
            }

            if (rewardControllers.Count <= 1)
            {
                return Coroutines.Coroutines.Yield(0);
            }

            return GetRewardChoiceSequence();
        }

        public IEnumerator<int> GetRewardClaimedSequence(int chosenReward, int sortingOrder, Camera uiCamera)
        {
            // The card's world position is converted to screen coordinates with the UI camera and
            // becomes the start point of the claimed sequence.
            var heartPosition = uiCamera.WorldToScreenPoint(cardView.transform.position);
            var command =
                new Island.ShowRewardClaimedSequenceCommand(rewardControllers[chosenReward], heartPosition,
                    sortingOrder, true);
            // Order matters: the claimed sequence runs first, then the claim animation waits for
            // its animation event, and only then is chosenReward yielded back to the caller.
            return InjectionService.Inject(command).Execute()
                .ContinueWith(() => WaitForAnimation(TimeLimitedEventPopupConstants.ClaimAnimation))
                .ContinueWith(() => chosenReward);
        }

        /// <summary>
        /// Rewards are appended rather than replaced, so the list keeps earlier entries until
        /// Dispose clears it.
        /// </summary>
        private void SetRewards(IEnumerable<RewardController> rewards)
        {
            if (rewards != null)
            {
                rewardControllers.AddRange(rewards);
            }

            // With no rewards, the card and its progress container are hidden and no inner reward
            // controller is created.
            if (rewardControllers.Count > 0)
            {
                Enable();
                InitMilestoneRewardViews();
                // Exactly two rewards use the choice view; any other non-zero count uses the plain
                // milestone view.
                var rewardView = !IsChoiceReward() ? cardView.MilestoneRewardView : cardView.MilestoneChoiceRewardView;
                rewardViewController = InjectionService.Inject(new TokenEventRewardController());
                rewardViewController.Init(rewardControllers, rewardView);
            }
            else
            {
                Disable();
            }
        }

        private void InitMilestoneRewardViews()
        {
            cardView.MilestoneRewardView.gameObject.SetActive(!IsChoiceReward());
            // The choice view may be unassigned, so only the plain view is toggled
            // unconditionally.
            if (cardView.MilestoneChoiceRewardView.IsNotNull())
            {
                cardView.MilestoneChoiceRewardView.gameObject.SetActive(IsChoiceReward());
            }
        }

        private bool IsChoiceReward()
        {
            // Only a count of exactly two counts as a choice; one reward, or three or more, goes
            // through the plain view.
            return rewardControllers.Count == 2;
        }

        /// <summary>
        /// At progress 1 or more, the check mark replaces the text, and the claimed stamp replaces
        /// the first reward text. The stamp is handled only when both stamp fields are assigned.
        /// </summary>
        private void SetProgress(string progressText, float progress, string claimStampText)
        {
            cardView.ProgressText.text = progressText;
            cardView.ProgressFill.fillAmount = progress;
            if (cardView.ProgressCheckMark != null)
            {
                cardView.ProgressText.gameObject.SetActive(progress < 1f);
                cardView.ProgressCheckMark.SetActive(progress >= 1f);
            }

            if (cardView.MilestoneRewardView.StampClaimed != null &&
                cardView.MilestoneRewardView.StampClaimedText != null)
            {
                cardView.MilestoneRewardView.StampClaimedText.text = claimStampText;
                cardView.MilestoneRewardView.StampClaimed.SetActive(progress >= 1f);
                cardView.MilestoneRewardView.RewardTexts[0].gameObject.SetActive(progress < 1f);
            }
        }

        private void Enable()
        {
            cardView.gameObject.SetActive(true);
            cardView.ProgressContainer.SetActive(true);
        }

        private void Disable()
        {
            cardView.gameObject.SetActive(false);
            cardView.ProgressContainer.SetActive(false);
        }

        /// <summary>
        /// Plays the select-choice animation and waits for its event, then waits for the player's
        /// pick through WaitForRewardChoiceCommand. It then rebuilds the card with only the chosen
        /// reward, plays the show-selected animation, and yields the chosen index.
        /// </summary>
        private IEnumerator<int> GetRewardChoiceSequence()
        {
            return WaitForAnimation(TimeLimitedEventPopupConstants.SelectChoiceRewardAnimation)
                .ContinueWith(() => InjectionService.Inject(new WaitForRewardChoiceCommand(rewardControllers)).Execute())
                .ContinueWith(chosenReward =>
                {
                    UpdateRewardCard(chosenReward);
                    return WaitForAnimation(TimeLimitedEventPopupConstants.ShowSelectedRewardAnimation)
                        .ContinueWith(() => chosenReward);
                });
        }

        /// <summary>
        /// The same controller is disposed and then initialised again, this time with only the
        /// chosen reward on the plain milestone view.
        /// </summary>
        private void UpdateRewardCard(int selectedRewardIndex)
        {
            this.rewardViewController.SafeDispose();
            this.rewardViewController.Init(new[] {this.rewardControllers[selectedRewardIndex]},
                this.cardView.MilestoneRewardView);
        }

        /// <summary>
        /// Sets the trigger and waits for the next animation event, then resets the completion so
        /// the next wait starts out unfinished.
        /// </summary>
        private IEnumerator WaitForAnimation(int animationToPlay)
        {
            cardView.Animator.SetTrigger(animationToPlay);
            return waitForAnimationCompleted.Await().ContinueWith(() => waitForAnimationCompleted.Reset());
        }

        private void CompleteAnimation()
        {
            waitForAnimationCompleted.Complete();
        }
    }
}
