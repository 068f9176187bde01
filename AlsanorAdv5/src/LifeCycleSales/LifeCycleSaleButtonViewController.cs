/*
 * Drives a lifecycle sale button. Init hides it at once and wires the click handler, so it must
 * run before Activate. Activate reads the current sale, tweens the button in, starts a countdown
 * to the sale's end time and registers OnUpdateSale with the scheduler. Once the sale has stopped,
 * it tweens out and disposes itself. A click opens the sale popup with the stored state and sends
 * a tracking event.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class LifeCycleSaleButtonViewController : IDisposable
    {
        private LifeCycleSaleButtonView view;

        /// <summary>
        /// Set in Activate; OnButton and Track read its Value without checking, so they rely on
        /// Activate having run while a sale exists.
        /// </summary>
        private OptionalResult<LifeCycleSaleState> saleState;

        private TimerCountdownController timerController;
        private IDisposable endSaleSchedule;

        /// <summary>
        /// Used by both the scale and fade tweens, so they finish together.
        /// </summary>
        private float FadeInAnimationDuration = 0.2f;

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void Init(LifeCycleSaleButtonView buttonView)
        {
            view = buttonView;
            SetVisible(false);

            view.Button.onClick.AddListener(OnButton);
        }

        public void Activate()
        {
            view.gameObject.SetActive(true);

            // Activate also assumes CurrentSale holds a sale, since EndTime is read from it
            // directly.
            saleState = LifeCycleSaleStateService.CurrentSale.Value;
            var endTime = saleState.Value.EndTime;

            SetVisibleUsingTween(true);

            timerController = InjectionService.Inject(new TimerCountdownController(view.Text, endTime, "!", string.Empty));
            timerController.Init();

            // Kept so Dispose can cancel the scheduled check.
            endSaleSchedule = Scheduler.ScheduleSecond(GetType().Name, OnUpdateSale);
        }

        public void DeActivate()
        {
            view.gameObject.SetActive(false);
        }

        public void Dispose()
        {
            // Besides stopping the timer and schedule, this removes the click listeners, so a
            // disposed button can no longer open the popup.
            timerController.SafeDispose();
            view.Button.RemoveAllButtonListeners();

            endSaleSchedule.SafeDispose();
        }

        private void SetVisibleUsingTween(bool isVisible)
        {
            var sequence = DOTween.Sequence();

            // Join makes the fade run alongside the scale rather than after it; OutBack lets the
            // scale overshoot slightly before settling.
            sequence.Append(view.ScalingContainer.DOScale(isVisible == false
                ? 0
                : 1, FadeInAnimationDuration).SetEase(Ease.OutBack));

            sequence.Join(view.CanvasGroup.DOFade(isVisible == false
                ? 0
                : 1, FadeInAnimationDuration));

            sequence.Play();

            // Set immediately rather than when the tween ends, so a hiding button stops taking
            // clicks at once.
            view.CanvasGroup.interactable = isVisible;
        }

        private void SetVisible(bool isVisible)
        {
            var sequence = DOTween.Sequence();

            // Applies the final scale and alpha directly with no animation, for the initial hidden
            // state.
            view.ScalingContainer.localScale = isVisible == false
                ? UnityEngine.Vector3.zero
                : UnityEngine.Vector3.one;
            view.CanvasGroup.alpha = isVisible == false
                ? 0
                : 1;

            sequence.Play();

            view.CanvasGroup.interactable = isVisible;
        }

        private void OnUpdateSale()
        {
            // The button stays while the sale runs; an absent or ended sale hides it and disposes,
            // which also cancels this scheduled call.
            if (saleState.HasValue && saleState.Value.IsSaleRunning(Scheduler))
            {
                return;
            }

            SetVisibleUsingTween(false);
            Dispose();
        }

        private void OnButton()
        {
            ErrorAnalyticsService.AddBreadcrumb($"trigger lifecycle sale popup");
            PopupLoader
                .Load<LifeCycleSalesPopupRoot, LifeCycleSalesPopupController>(true,
                    controller => controller.Init(saleState.Value))
                .StartAndCatch<bool>();

            Track();
        }

        private void Track()
        {
            var trackingPayload = new Dictionary<string, object>();
            trackingPayload.SafeAdd("user_action", TrackingValues.LifeCycleSale.Open);
            // The cast truncates, so 90.7 seconds left is sent as 90; a sale past its end gives a
            // negative value.
            trackingPayload.SafeAdd("time_remaining",
                (long)(saleState.Value.EndTime - Scheduler.UtcNow).TotalSeconds);
            trackingPayload.SafeAdd("urgency", saleState.Value.IsSaleEndingSoon(Scheduler));
            trackingPayload.SafeAdd("segment", saleState.Value.Segment);
            trackingPayload.SafeAdd("package_id", saleState.Value.PackageId);

            TrackingService.Track(TrackingId.LifeCycleSale, trackingPayload);
        }
    }
}
