/*
 * Drives the context menu shown for the aviary on the island. Display stores the selected item,
 * wires the buttons, fills the texts and picks which single action button to show from the
 * aviary's bird progress and bark state. Every action button except Cancel deselects the item and
 * opens the aviary landmark popup. Cancel and the back button remove the listeners and deselect. A
 * per-second scheduled callback refreshes the countdown text only in the states that show a timer.
 */
using System;
using UnityEngine.Events;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Controller for context menu on aviary base.
	/// </summary>
	public class ContextMenuAviaryController : IContextMenuStateController, IDisposable
	{
		private readonly ContextMenuAviaryView view;

		/// <summary>
		/// Handle of the per-second countdown subscription; StartTimer replaces it, and StopTimer
		/// and Dispose dispose it.
		/// </summary>
		private IDisposable scheduledUpdateAction;

		private IsoItemState isoItem;


		public ContextMenuAviaryController(ContextMenuAviaryView view)
		{
			this.view = view;
		}


		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public AviaryStateService AviaryStateService { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		[Inject]
		public LocalisationService LocalisationService { private get; set; }


		private void AddListeners()
		{
			view.CancelButton.onClick.AddListener(OnCloseAction);
			view.EggButton.onClick.AddListener(OpenAviary);
			view.HatchButton.onClick.AddListener(OpenAviary);
			view.ReleaseButton.onClick.AddListener(OpenAviary);
			view.UpgradeButton.onClick.AddListener(OpenAviary);
			view.WatchadButton.onClick.AddListener(OpenAviary);
		}

		private void RemoveListeners()
		{
			view.CancelButton.onClick.RemoveAllListeners();
			view.EggButton.onClick.RemoveAllListeners();
			view.HatchButton.onClick.RemoveAllListeners();
			view.ReleaseButton.onClick.RemoveAllListeners();
			view.UpgradeButton.onClick.RemoveAllListeners();
			view.WatchadButton.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// The item is deselected first, then the aviary landmark popup is opened; the Egg, Hatch,
		/// Release, Upgrade and Watch ad buttons all lead here.
		/// </summary>
		private void OpenAviary()
		{
			InjectionService.Inject(new DeselectionCommand()).Execute();
			InjectionService.Inject(new OpenLandmarkPopupCommand(LandmarkConstants.AviaryId)).Execute();
		}

		public void Dispose()
		{
			scheduledUpdateAction.SafeDispose();
		}

		/// <summary>
		/// The item must be stored before Update, because SetState and InitText read it; the view
		/// is activated only after its buttons and texts are set.
		/// </summary>
		public void Display(IsoItemState isoItem)
		{
			this.isoItem = isoItem;
			AddListeners();
			Update();
			view.gameObject.SetActive(true);
		}

		public void Hide()
		{
			view.gameObject.SetActive(false);
		}

		public void Update()
		{
			SetState(AviaryStateService.GetBarkState(isoItem, Scheduler.UtcNow));
			InitText();
		}

		public void InitText()
		{
			view.TitleText.text = LocalisationService.GetIsoItemName(isoItem.Id);

			view.BirdsText.text = string.Format("{0} {1}",
				TextMeshProConstants.AviaryBirdContext.ToFormattedString(), AviaryStateService.GetTotalBirdsCount());

			view.FlowerText.text = LocalisationService.GetText("iso.context.flowers",
				"icon_flowers", TextMeshProConstants.FlowersContext.ToFormattedString(), "amount",
				isoItem.GetFlowers(true));

			view.LevelText.text = LocalisationService.GetText("iso.context.upgrade_level",
				"icon_level", TextMeshProConstants.LevelContext.ToFormattedString(),
				"currentlevel", isoItem.Level.ToString(),
				"nextlevel", isoItem.Config.MaxDisplayedLevel().ToString());
		}

		/// <summary>
		/// Checks run in a fixed priority and the first match wins. No bird in progress shows Egg,
		/// a finished incubation shows Hatch, and a finished hatching shows Release. After that the
		/// bark state decides: video ads show Watch ad with a countdown, renovation or extra shift
		/// shows Upgrade, and cooling down shows Upgrade with a countdown. Any other state leaves
		/// only Cancel. The timer is stopped and every button hidden first, so the previous state's
		/// button and countdown do not linger.
		/// </summary>
		private void SetState(BarkState barkState)
		{
			StopTimer();
			HideAllButCancel();

			if (!AviaryStateService.HasBirdInProgress())
			{
				view.EggButton.gameObject.SetActive(true);
				return;
			}

			if (AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Incubation)
			{
				view.HatchButton.gameObject.SetActive(true);
				return;
			}

			if (AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Hatching)
			{
				view.ReleaseButton.gameObject.SetActive(true);
				return;
			}

			if (barkState == BarkState.VideoAdsAvailable)
			{
				StartTimer();
				view.WatchadButton.gameObject.SetActive(true);
				return;
			}

			if (barkState == BarkState.RenovationAvailable || barkState == BarkState.ExtraShift)
			{
				view.UpgradeButton.gameObject.SetActive(true);
				return;
			}

			if (barkState == BarkState.CoolingDown)
			{
				StartTimer();
				view.UpgradeButton.gameObject.SetActive(true);
			}
		}

		private void HideAllButCancel()
		{
			view.BodyText.gameObject.SetActive(false);
			view.EggButton.gameObject.SetActive(false);
			view.HatchButton.gameObject.SetActive(false);
			view.ReleaseButton.gameObject.SetActive(false);
			view.UpgradeButton.gameObject.SetActive(false);
			view.WatchadButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// The immediate call fills and shows the countdown text at once instead of after the first
		/// second.
		/// </summary>
		private void StartTimer()
		{
			scheduledUpdateAction = Scheduler.ScheduleSecond(GetType().ToString(), OnScheduledAction);
			OnScheduledAction();
		}

		private void StopTimer()
		{
			scheduledUpdateAction.SafeDispose();
		}

		private void OnScheduledAction()
		{
			view.BodyText.gameObject.SetActive(true);
			UpdateTimeLeftText();
		}

		private void UpdateTimeLeftText()
		{
			TimeSpan timeSpan = AviaryStateService.GetCurrentCooldownProgressAsTimeSpan(Scheduler.UtcNow);
			view.BodyText.text = LocalisationService.GetText("iso.context.landmark.time_left",
				"time_left", LocalisationService.GetShortLocalizedTimeSpan(timeSpan));
		}

		public void OnBackButton()
		{
			OnCloseAction();
		}

		private void OnCloseAction()
		{
			RemoveListeners();
			InjectionService.Inject(new DeselectionCommand()).Execute();
		}
	}
}
