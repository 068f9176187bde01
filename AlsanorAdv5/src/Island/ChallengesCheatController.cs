/*
 * Debug panel controller that wires four buttons and the view's OnUpdate event when it is
 * constructed. Each of the three progress buttons fetches the task of one difficulty. If that task
 * is waiting, the button skips the wait; otherwise it adds progress. Every change is wrapped in
 * GameStateService.Save and is followed by a refresh of the challenges popup views. The skip
 * button resets the skip timer through a debug call.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.UnityFramework;

namespace Alsanor.Adv5.Island
{
	public class ChallengesCheatController
	{
		private readonly ChallengesCheatView view;

		[Inject] public ChallengesStateService ChallengesStateService { private get; set; }
		[Inject] public ChallengesPopupController ChallengesPopupController { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }

		public ChallengesCheatController(ChallengesCheatView view)
		{
			this.view = view;
			view.gameObject.SetActive(true);

			view.SkipTimer.onClick.AddListener(OnSkipTimer);
			view.EasyProgressButton.onClick.AddListener(OnProgressEasy);
			view.MediumProgressButton.onClick.AddListener(OnProgressMedium);
			view.HardProgressButton.onClick.AddListener(OnProgressHard); 
			view.OnUpdate += Update;
		}

		private void Update()
		{
			if (view != null)
			{
				view.SkipTimer.interactable = !ChallengesStateService.CanSkip();
			}
		}

		private void OnProgressHard()
		{
			CheatTask(ChallengesStateService.GetTaskByDifficulty(ChallengeTaskDifficulty.Hard));
		}

		private void OnProgressMedium()
		{
			CheatTask(ChallengesStateService.GetTaskByDifficulty(ChallengeTaskDifficulty.Medium));
		}

		private void OnProgressEasy()
		{
			CheatTask(ChallengesStateService.GetTaskByDifficulty(ChallengeTaskDifficulty.Easy));
		}

		private void CheatTask(ChallengeTask task)
		{
			if(task is AwaitingChallengeTask awaitingTask)
			{
				// A waiting task is skipped as if a video ad had been watched, keyed by that
				// task's difficulty.
				GameStateService.Save(() => ChallengesStateService.SkipWaitingByVideoAd(task.Config.Difficulty));
			}
			else if (!task.IsTaskFinished())
			{
				var requiredAmount = task.Config.Requirement;
				var currentProgress = task.Progress;

				// Adds a third of the remaining amount, and at least 1. With requirement 10 and
				// progress 4 this gives floor(6 * 0.333) = 1. With requirement 100 and progress 0
				// it gives floor(33.3) = 33.
				var addValue = Mathf.FloorToInt((requiredAmount - currentProgress) * 0.333f);
				addValue = Mathf.Max(addValue, 1);
				GameStateService.Save(() => ChallengesStateService.ProgressTask(task.Config.TaskId, addValue));
			}
			ChallengesPopupController.UpdateAllViews();
		}

		private void OnSkipTimer()
		{
			GameStateService.Save(() =>
			{
				ChallengesStateService.DebugResetSkipTimer();
				ChallengesPopupController.UpdateAllViews();
			});
		}
	}
}
