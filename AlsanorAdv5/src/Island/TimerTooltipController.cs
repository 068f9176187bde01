/*
 * Shows the progress of an item's running upgrade: remaining-time text, a fill bar, and one of two
 * buttons depending on whether the upgrade can finish now. The running button reselects the item
 * and centres the camera on it. The finished button rechecks readiness, then accepts the upgrade
 * and tracks the building step.
 */
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Island
{
	public class TimerTooltipController : TooltipViewController
	{
		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		[Inject]
		public IslandMovementController IslandMovementController { private get; set; }

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		private void AddListeners(TimerTooltipView view) {
			view.TimerRunningButton.onClick.RemoveAllListeners();
			view.TimerFinishedButton.onClick.RemoveAllListeners();
			view.TimerRunningButton.onClick.AddListener(OnTimerRunningButton);
			view.TimerFinishedButton.onClick.AddListener(OnTimerFinishedButton);
		}

		public override bool DoesRespond() {
			return isoItem.IsUpgradeInProgress;
		}

		protected override void Display(IslandTooltipView view) {
			var timeLeft = isoItem.GetCurrentUpgradeProgressAsTimeSpan(Scheduler.UtcNow);

			var timerTooltipView = view as TimerTooltipView;
			timerTooltipView.TimeLeftText.text = LocalisationService.GetShortLocalizedTimeSpan(timeLeft);
			// Fill is the elapsed fraction, floored at 0.03 so a just-started bar stays visible;
			// with a duration of 100, 90 seconds left gives 0.1, while 99 left gives 0.01 and
			// shows 0.03.
			timerTooltipView.ProgressImage.fillAmount = Mathf.Max(0.03f, 1f - (float) timeLeft.TotalSeconds / isoItem.GetUpgradeDuration());
			bool readyToBeFinished = isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow);
			timerTooltipView.TimerFinishedButton.gameObject.SetActive(readyToBeFinished);
			timerTooltipView.TimerRunningButton.gameObject.SetActive(!readyToBeFinished);
			// The timer panel is shown only together with the running button.
			timerTooltipView.TimerPanel.SetActive(!readyToBeFinished);

			AddListeners(timerTooltipView);
		}

		private void OnTimerRunningButton() {
			// Any current selection is cleared before this item is selected.
			InjectionService.Inject(new DeselectionCommand()).Execute();

			InjectionService.Inject(new SelectionCommand(isoItem)).Execute();
			IslandMovementController.CenterAt(isoItem);
		}

		private void OnTimerFinishedButton() {
				// Readiness is checked again at tap time, so a tap on a stale view does nothing.
				if (isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow)) {
					InjectionService.Inject(new DeselectionCommand()).Execute();
					InjectionService.Inject(new AcceptUpgradeIsoItemCommand(isoItem)).Execute();
					TrackBuildingStep();
				}
		}

		public override Alignment GetAlignment() {
			return Alignment.Top;
		}

		public override Vector2 Offset(){
			return Vector2.zero;
		}

		private void TrackBuildingStep() {
			InjectionService.Inject(new TrackBuildingStepCommand(isoItem, 0, false)).Execute();
		}
	}
}
