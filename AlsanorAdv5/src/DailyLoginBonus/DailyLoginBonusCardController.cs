/*
 * Drives one day card in the popup: its animator state, scale, width, tilt, content offset, claim
 * button and page transitions. Init builds the view data shared with the content controller, hooks
 * the claim button and runs UpdateView. UpdateView refreshes the content, sets the animator
 * trigger, waits only when transitioning, updates properties, then the button.
 * TransitionToNextPage slides the card out, refreshes it for its new day, jumps it to a given
 * position and slides it back in. Properties are either set at once or tweened in one DOTween
 * sequence, which is killed before a new one starts and on Dispose.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class DailyLoginBonusCardController : IDisposable
    {
        /// <summary>
        /// Cards before the current day tilt 2 degrees one way about z, and cards after it tilt 2
        /// degrees the other way.
        /// </summary>
        private static readonly Quaternion RotationLeft = Quaternion.Euler(0f, 0f, 2f);
        private static readonly Quaternion RotationRight = Quaternion.Euler(0f, 0f, -2f);
        /// <summary>
        /// Shared static wait used only on transition updates, between the animator trigger and the
        /// property tweens.
        /// </summary>
        private static readonly WaitForSeconds TransitionDelay = new WaitForSeconds(0.6f);
        private static readonly int RegularAnimTrigger = Animator.StringToHash("regular");
        private static readonly int RegularToClaimedAnimTrigger = Animator.StringToHash("regular_received_transition");
        private static readonly int SpecialAnimTrigger = Animator.StringToHash("special");
        private static readonly int SpecialToClaimedAnimTrigger = Animator.StringToHash("special_received_transition");
        private static readonly int FinalAnimTrigger = Animator.StringToHash("final");
        private static readonly int ClaimedAnimTrigger = Animator.StringToHash("received");
        
        /// <summary>
        /// Scales: 1 for the selected day, 0.8 for the final day, 0.7 for every other day.
        /// </summary>
        private const float DefaultScale = 0.7f;
        private const float FinalScale = 0.8f;
        private const float SelectedScale = 1f;
        /// <summary>
        /// Layout min widths: 500 for the selected or final day, 250 otherwise, and 0 while the
        /// card is inactive.
        /// </summary>
        private const int DefaultWidth = 250;
        private const int SelectedWidth = 500;

        public const float DefaultTweenDuration = 0.2f;

        private DailyLoginBonusCardContentController contentController;
        private DailyLoginBonusCardViewData data;
        private Sequence transitionSequence;
        private readonly DailyLoginBonusCardView view;
        /// <summary>
        /// Set true by UpdateView and false by HideCardAfterDelay; while it is false GetMinWidth
        /// returns 0, so the card takes no layout width.
        /// </summary>
        private bool isActive;
        
        [Inject]
        public InjectionService InjectionService { private get; set; }
        
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public DailyLoginBonusCardController(DailyLoginBonusCardView view)
        {
            this.view = view;
        }

        public void Init(DailyLoginBonusState state, int dayIndex)
        {
            // The same data instance goes to the content controller, so a later SetDayIndex also
            // redirects the content.
            data = new DailyLoginBonusCardViewData { dayIndex = dayIndex, state = state };
            contentController = InjectionService.Inject(new DailyLoginBonusCardContentController(view.Content, data));
            AddListeners();
            UpdateView().Start();
        }

        public void SetDayIndex(int index)
        {
            // Only the index changes; nothing redraws until UpdateView or TransitionToNextPage
            // runs.
            data.dayIndex = index;
        }

        public IEnumerator UpdateView(bool useTransition = false)
        {
            SetVisible(true);
            SetActive(true);
            contentController.Init();
            return UpdateToAnimationState(useTransition)
                .ContinueWith(() => UpdateCardProperties(useTransition))
                .ContinueWith(() => { UpdateClaimButton(); });
        }

        private IEnumerator UpdateToAnimationState(bool hasTransition)
        {
            var animationTrigger = GetAnimationTrigger(hasTransition);
            // Triggers are cleared first so one left from an earlier update cannot fire after the
            // new one.
            view.Animator.ResetAllTriggers();
            view.Animator.SafeSetTrigger(animationTrigger);
            return !hasTransition ? Coroutines.Empty() : Coroutines.Yield(TransitionDelay);
        }

        private int GetAnimationTrigger(bool hasTransition)
        {
            // A claimed day with a transition uses the special or regular received-transition
            // trigger, and without one it jumps to the received state; unclaimed days check final,
            // then special, then regular.
            if (data.state.HasClaimed(data.dayIndex))
            {
                if (hasTransition)
                {
                    return data.state.IsSpecialDay(data.dayIndex) ? SpecialToClaimedAnimTrigger : RegularToClaimedAnimTrigger;
                }
                return ClaimedAnimTrigger;
            }

            if (data.state.IsFinalDay(data.dayIndex))
            {
                return FinalAnimTrigger;
            }

            return data.state.IsSpecialDay(data.dayIndex) ? SpecialAnimTrigger : RegularAnimTrigger;
        }

        public IEnumerator TransitionToNextPage(Vector2 finalCardPos, float exitDelay, float enterDelay, Ease exitEase, Ease enterEase, float duration)
        {
            // Captured before the exit tween moves the card, so the enter tween can return it to
            // this slot.
            var originalPosition = view.RectTransform.anchoredPosition;

            // The animator and content switch to the new day only while the card is off screen at
            // x = -Screen.width/2, for example -540 on a 1080 px wide screen.
            return CreateTransitionExitTween(duration, exitDelay, exitEase).Await()
                .ContinueWith(() => UpdateToAnimationState(false))
                .ContinueWith(RefreshContent)
                .ContinueWith(() =>
                {
                    view.RectTransform.anchoredPosition = finalCardPos;
                    return finalCardPos;
                })
                .ContinueWith(() => Coroutines.Yield(new WaitForSeconds(enterDelay)))
                .ContinueWith(() => CreateTransitionEnterTween(originalPosition, duration, enterEase).Await())
                .ContinueWith(() => UpdateCardProperties(true))
                .ContinueWith(() => { UpdateClaimButton(); });
        }

        /// <summary>
        /// After the delay the card becomes transparent and inactive, so its min width drops to 0
        /// on the next property update.
        /// </summary>
        public IEnumerator HideCardAfterDelay(float delay)
        {
            return Coroutines.Yield(new WaitForSeconds(delay))
                .ContinueWith(() => SetVisible(false))
                .ContinueWith(() => SetActive(false));
        }

        public void Dispose()
        {
            contentController.SafeDispose();
            view.ClaimButton.RemoveAllButtonListeners();
            transitionSequence.SafeKill();
        }

        public Vector2 GetAnchorPos()
        {
            return view.RectTransform.anchoredPosition;
        }

        public IEnumerator UpdateCardStack()
        {
            // Integer division by 5 turns the page's first day index into a page number: a first
            // index of 10 gives 2, so cards 0 and 1 switch off and the rest stay on.
            var activePage = data.state.GetFirstDayIndexForCurrentPage() / 5;
            for (var i = 0; i < view.CardStackView.Cards.Length; i++)
            {
                view.CardStackView.Cards[i].SetActive(i >= activePage);
            }

            return Coroutines.Empty();
        }

        public void DisableGlow()
        {
            contentController.SetGlowActive(false);
        }

        private DG.Tweening.Tweener CreateTransitionExitTween(float duration, float delay, Ease ease)
        {
            // The cast happens before the division, so an odd width stays exact: 1081 gives
            // -540.5.
            var endValue = (float)-Screen.width / 2;
            return view.RectTransform.DOAnchorPosX(endValue, duration)
                .SetDelay(delay)
                .SetEase(ease);
        }

        private DG.Tweening.Tweener CreateTransitionEnterTween(Vector2 pos, float duration, Ease ease)
        {
            return view.RectTransform.DOAnchorPos(pos, duration)
                .SetEase(ease);
        }

        private IEnumerator UpdateCardProperties(bool useTransition)
        {
            var scale = GetScale();
            var minWidth = GetMinWidth();
            var rotation = GetRotation();
            var contentContainerLocalPos = GetContentContainerLocalPos();

            // With a transition, all four properties tween in parallel for DefaultTweenDuration,
            // and the previous sequence is killed first so two never drive the same transform.
            if (useTransition)
            {
                transitionSequence.SafeKill();
                transitionSequence = DOTween.Sequence()
                    .Append(CreateScaleTween(scale))
                    .Join(CreateMinWidthTween(minWidth))
                    .Join(CreateRotationTween(rotation))
                    .Join(CreateContentContainerOffsetTween(contentContainerLocalPos));
                return transitionSequence.Await();
            }

            view.RectTransform.localScale = Vector3.one * scale;
            view.LayoutElement.minWidth = minWidth;
            view.transform.localRotation = rotation;
            view.Content.transform.localPosition = contentContainerLocalPos;
            return Coroutines.Empty();
        }

        private void UpdateClaimButton()
        {
            // The button shows only for the selected day, and only when the state allows a claim
            // at the scheduler's current UTC time.
            var isClaimableDay = data.state.IsDaySelected(data.dayIndex) && data.state.CanClaim(Scheduler.UtcNow);
            view.ClaimButtonContainer.SetActive(isClaimableDay);
        }

        private void AddListeners()
        {
            view.ClaimButton.onClick.AddListener(OnClaimReward);
        }

        private void OnClaimReward()
        {
            Debug.Log("claiming day index : "+data.dayIndex);
            // The button container is hidden before the claim command runs, and the clicked card's
            // reward image rect is passed on as the reward fly start.
            view.ClaimButtonContainer.SetActive(false);
            InjectionService.Inject(new ClaimDailyLoginRewardCommand(view.Content.RewardImage.rectTransform)).Execute();
        }

        private DG.Tweening.Tweener CreateScaleTween(float scale)
        {
            return view.RectTransform.DOScale(Vector3.one * scale, DefaultTweenDuration);
        }

        private DG.Tweening.Tweener CreateMinWidthTween(float minWidth)
        {
            return view.LayoutElement.DOMinSize(Vector2.one * minWidth, DefaultTweenDuration);
        }

        private DG.Tweening.Tweener CreateRotationTween(Quaternion rotation)
        {
            return view.transform.DORotateQuaternion(rotation, DefaultTweenDuration);
        }

        private DG.Tweening.Tweener CreateContentContainerOffsetTween(Vector3 localPos)
        {
            return view.Content.transform.DOLocalMove(localPos, DefaultTweenDuration);
        }

        private void SetVisible(bool isVisible)
        {
            // Visibility is only the canvas group alpha, 0 or 1; this does not change the object's
            // active state.
            view.CanvasGroup.alpha = !isVisible ? 0f : 1f;
        }

        private void SetActive(bool isActive)
        {
            this.isActive = isActive;
        }

        private void RefreshContent()
        {
            contentController.Init();
        }

        private float GetScale()
        {
            // Selection is checked before the final-day check, so a selected final day scales to
            // 1.
            if (data.state.IsDaySelected(data.dayIndex))
            {
                return SelectedScale;
            }

            return data.IsFinalDay() ? FinalScale : DefaultScale;
        }

        private int GetMinWidth()
        {
            if (!isActive)
            {
                return 0;
            }

            return !data.state.IsDaySelected(data.dayIndex) && !data.state.IsFinalDay(data.dayIndex) ? DefaultWidth : SelectedWidth;
        }

        private Quaternion GetRotation()
        {
            if (data.dayIndex < data.state.DayIndex)
            {
                return RotationLeft;
            }

            if (data.dayIndex > data.state.DayIndex)
            {
                return RotationRight;
            }

            return Quaternion.identity;
        }

        private Vector3 GetContentContainerLocalPos()
        {
            // The current day's content sits at zero, and other days use the position captured
            // when the content controller was built.
            return data.state.DayIndex == data.dayIndex ? Vector3.zero : contentController.ContainerPos;
        }
    }
}
