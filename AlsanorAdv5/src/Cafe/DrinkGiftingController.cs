/*
 * Keeps a drink-gifting panel's skip-cooldown button, its cost label and the refill timer in step
 * with the bar state. Init wires the skip button, draws once and then redraws every second.
 * Dispose cancels that schedule and removes the view's button listeners.
 */
using System;
using NLog;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkGiftingController : IDisposable
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }

        private DrinkGiftingView view = null;
        private IDisposable updateSchedule = null;

        public DrinkGiftingController(DrinkGiftingView view)
        {
            this.view = view;
        }

        public void Init()
        {
            AddListeners();
            Update();
            updateSchedule = Scheduler.ScheduleSecond("DrinkGiftingViewUpdate", Update);
        }

        public void Dispose()
        {
            updateSchedule.SafeDispose();
            view.RemoveAllButtonListeners();
        }

        public void Update()
        {
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // showCooldown is true when drinks can be sent. The skip button and timer are shown
            // only when it is false, that is, while sending is blocked.
            bool showCooldown = BarStateService.CanSendDrinks();
            view.SkipCooldownButton.gameObject.SetActive(!showCooldown);
            var cost = CafeConfigService.GetDrinkCooldownSkipCost();
            // The label is rewritten on every tick, even while hidden. It uses the current skip
            // cost from config, with the amount following the formatted diamond prefix.
            view.SkipCooldownText.text = $"Skip {TextMeshProConstants.Diamonds.ToFormattedString()}{cost.Amount}";
            view.MoreDrinksTimerText.gameObject.SetActive(!showCooldown);
            // Time left comes from BarStateService's next refill time, formatted by
            // LocalisationService as a short span.
            view.MoreDrinksTimerText.text = $"More drinks in {LocalisationService.GetShortLocalizedTimeSpan(BarStateService.GetNextRefillTime())}";
        }

        private void AddListeners()
        {
            view.SkipCooldownButton.onClick.AddListener(SkipClicked);
        }

        private void SkipClicked()
        {
            InjectionService
                .Inject(new SkipDrinkCooldownCommand(CafeConfigService.GetDrinkCooldownSkipCost()))
                .Execute();
            // Redraws right after executing the skip command instead of waiting for the next
            // scheduled tick.
            Update();
        }
    }
}
