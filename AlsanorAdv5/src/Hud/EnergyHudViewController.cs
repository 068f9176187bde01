using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.OutOfEnergy;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// The HUD's energy: the amount, a bar filled up to the maximum and, where the view has one,
    /// the countdown to the next refill point while energy is below the maximum. Its add button
    /// opens the out-of-energy popup, sourced by the HUD group that shows it.
    /// </summary>
    public class EnergyHudViewController : AmountHudViewController
    {
        /// <summary>
        /// How long the icon pulses when the energy is pointed out.
        /// </summary>
        private const float HighlightDuration = 1.5f;

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        private EnergyHudView view
        {
            get { return controlledView as EnergyHudView; }
        }

        public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
        {
            base.OnRegistered(hudView, groupType);
            if (view != null && view.AnniversarySpeedupView != null)
            {
                InjectionService.Inject(new AnniversarySpeedupViewController(view.AnniversarySpeedupView)).Init();
            }
            if (view != null && view.AddButton != null)
            {
                // A view registered again keeps one listener.
                view.AddButton.onClick.RemoveListener(OnAddButton);
                view.AddButton.onClick.AddListener(OnAddButton);
            }

            UpdateTimer();
        }

        public override void Refresh()
        {
            base.Refresh();
            UpdateTimer();
        }

        /// <summary>
        /// Points the player at the energy (after it refilled while away): the counter counts to
        /// the current energy and the icon pulses.
        /// </summary>
        public void Highlight()
        {
            ForceUpdateResource(true);
            FlashIcon(HighlightDuration);
        }

        private void OnAddButton()
        {
            InjectionService.Inject(new OpenOutOfEnergyPopupCommand((RectTransform) view.AddButton.transform, GroupType.ToOutOfEnergyFunnelSource()))
                .Execute().StartAndCatch();
        }

        protected override int GetAmount()
        {
            return EnergyStateService.EnergyState.CurrentEnergy;
        }

        protected override void ShowAmount(int amount)
        {
            base.ShowAmount(amount);
            if (view != null && view.Fill != null)
            {
                var max = EnergyStateService.EnergyState.MaxEnergy;
                view.Fill.fillAmount = max > 0 ? Mathf.Clamp01((float) amount / max) : 1f;
            }
        }

        private void UpdateTimer()
        {
            if (view == null || view.TimerPanel == null)
            {
                return;
            }

            var state = EnergyStateService.EnergyState;
            var isRefilling = view.ShowTimer && state.CurrentEnergy < state.MaxEnergy && state.SecondsPerEnergy > 0;
            view.TimerPanel.SetActive(isRefilling);
            if (isRefilling && view.TimerText != null)
            {
                var left = state.LastRefill.AddSeconds(state.SecondsPerEnergy) - Scheduler.UtcNow;
                view.TimerText.text = (left > TimeSpan.Zero ? left : TimeSpan.Zero).ToSimpleFormattedString(2);
            }
        }
    }
}
