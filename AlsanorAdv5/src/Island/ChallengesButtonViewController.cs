/*
 * Drives the island's challenges button. Init shows the button only when the challenges feature is
 * enabled and its tutorial has been seen, and then schedules Refresh to run every second. Refresh
 * reads the finished and new task counts and passes them to the badge controller that
 * InitNotificationBadge creates. A click opens the challenges popup anchored to the button, and
 * Dispose stops both the popup load and the schedule.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using NotificationButtonView = Alsanor.Adv5.IslandUI.NotificationIslandButtonView;
using Alsanor.Coroutines;
using Alsanor.UnityFramework;


namespace Alsanor.Adv5.Island
{
	public class ChallengesButtonViewController : NotificationButtonViewController
	{
		[Inject] public ChallengesStateService ChallengesStateService { private get; set; }
		[Inject] public PopupLoader PopupLoader { private get; set; }
		[Inject] public IScheduler Scheduler { private get; set; }
		[Inject] public TutorialStateService TutorialStateService { private get; set; }


		private IDisposable awaitingTasksUpdateSchedule;
		private ChallengesNotificationBadgeViewController challengesNotificationBadgeViewController;
		private Future<bool> openPopupFuture;
		/// <summary>
		/// Starts as true, but Init overwrites it; when false, clicks and Refresh do nothing.
		/// </summary>
		private bool isActive = true;

		protected override void OnButtonClicked()
		{
			if (isActive)
			{
				openPopupFuture = CoroutinesExtension.StartAndCatch(
					PopupLoader.Load<ChallengesPopupRoot, ChallengesPopupController>(true,
						(controller) => controller.Init(view.transform as RectTransform)));
			}
		}

		public override void Init(NotificationButtonView view)
		{
			isActive = ChallengesStateService.IsFeatureEnabled() && TutorialStateService.HasSeenChallengesTutorial();
			view.gameObject.SetActive(isActive);

			if (!isActive)
			{
				return;
			}
			
			// A hidden button returns before this point, so it never gets a schedule, and Refresh
			// still returns early on isActive.
			base.Init(view);
			awaitingTasksUpdateSchedule = Scheduler.ScheduleSecond(GetType().ToString(), Refresh);
		}

		public void Refresh()
		{
			if (!isActive)
			{
				return;
			}
			
			var awaitingTasks = ChallengesStateService.GetFinishedTasksCount();
			var pendingTasks = ChallengesStateService.GetNewTasksCount();
			// The arguments follow the badge's (new, finished) order, so finished tasks decide the
			// badge first.
			challengesNotificationBadgeViewController.Display(pendingTasks, awaitingTasks);
		}

		protected override void InitNotificationBadge()
		{
			challengesNotificationBadgeViewController =
				InjectionService.Inject<ChallengesNotificationBadgeViewController>(new ChallengesNotificationBadgeViewController());
			notificationBadgeController = challengesNotificationBadgeViewController;
			notificationBadgeController.Init(this.view.NotificationBadge);
		}

		public override void Dispose()
		{
			openPopupFuture.SafeDispose();
			awaitingTasksUpdateSchedule.SafeDispose();
			base.Dispose();
		}
	}
}
