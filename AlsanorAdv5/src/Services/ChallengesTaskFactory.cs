/*
 * Builds challenge task states and the runtime task objects that wrap them. GetTask maps a state's
 * task id to a task class and passes the new instance through InjectionService. The other public
 * methods create new ChallengeTaskState values whose requirement, reward and pip amount come from
 * ChallengesConfigService for the given difficulty. GetRandomActiveTaskState picks a task id and a
 * title id by starting at a random index and walking forward with wrap-around until a candidate
 * passes the slot's checks. A task must be unlocked, unique among current challenges, not the
 * slot's previous id, and have a positive requirement; a title must be unique and not the previous
 * title.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class ChallengesTaskFactory
	{
		[Inject]
		public ChallengesConfigService ChallengesConfigService { private get; set; }
		[Inject]
		public InjectionService InjectionService { private get; set; }
		[Inject]    
		public IScheduler Scheduler { private get; set; }
		[Inject]
		public RandomService RandomService { private get; set; }

		[Inject]
		public ChallengesStateService ChallengesStateService { private get; set; }
		[Inject]
		public PhotobookStateService PhotobookStateService { private get; set; }
		[Inject]
		public SceneStateService SceneStateService { private get; set; }
		[Inject]
		public ChapterConfigService ChapterConfigService { private get; set; }

		/// <summary>
		/// Number of title ids that the title search cycles through.
		/// </summary>
		private const int TaskTitleCount = 95;

		public ChallengeTask GetTask (ChallengeTaskState taskState)
		{
			// Any id not listed falls through to the plain ChallengeTask class; five different ids
			// share GetFromStarboxTask.
			switch (taskState.TaskId) {
				case ChallengeTaskIds.Awaiting:
					return InjectionService.Inject (new AwaitingChallengeTask (taskState));
                case ChallengeTaskIds.SpendCoins:
                case ChallengeTaskIds.WineryChests:
                case ChallengeTaskIds.SaunaChests:
                case ChallengeTaskIds.OrchardChests:
                case ChallengeTaskIds.FleaMarketCoins:
					return InjectionService.Inject (new GetFromStarboxTask (taskState));
				case ChallengeTaskIds.SpendSeasonalCoins:
                    return InjectionService.Inject (new SpendCoinsOnSeasonalTask (taskState));
				case ChallengeTaskIds.PlayAnyDiscounted:
					return InjectionService.Inject (new PlayDiscountedTask (taskState));				
				case ChallengeTaskIds.FinishIsometricItems:
					return InjectionService.Inject (new FinishIsoItemsTask (taskState));
                case ChallengeTaskIds.TravelToOtherChapter:
					return InjectionService.Inject (new TravelToNewChaterTask (taskState));
                case ChallengeTaskIds.GiftShrubs:
                    return InjectionService.Inject(new GiftShrubsTask(taskState));
                case ChallengeTaskIds.CollectEarningsInEstate:
                    return InjectionService.Inject(new EarnCoinsFromEstateTask(taskState));
                case ChallengeTaskIds.LandmarkRenovations:
                    return InjectionService.Inject(new LandmarkRenovationTask(taskState));
				default:
					return InjectionService.Inject (new ChallengeTask (taskState));
			}
		}

		public ChallengeTaskState GetAwaitingTaskState (ChallengeTaskDifficulty difficulty)
		{
			// An awaiting state carries no reward, title or uuid and only records when the
			// cooldown for this difficulty ends; for example, a 3600-second cooldown gives now
			// plus one hour.
			ChallengeTaskState taskState = new ChallengeTaskState {
				TaskId = ChallengeTaskIds.Awaiting,
				Difficulty = difficulty,
				WasStateChangeSeen = false,
				WaitingDue = Scheduler.UtcNow + TimeSpan.FromSeconds (ChallengesConfigService.GetCooldown (difficulty))
			};

			return taskState;
		}

		public ChallengeTaskState CreateTaskState (int taskId, ChallengeTaskDifficulty difficulty)
		{
			// A task chosen directly reuses its task id as its title id, unlike the random path,
			// which picks a separate title.
			int titleId = taskId;
			int requirement = ChallengesConfigService.GetTaskRequirement (taskId, difficulty);
			int totalFrequency = ChallengesConfigService.GetRewardTotalFrequency (difficulty).Value;
			// The reward comes from a random draw bounded by the total reward frequency for this
			// difficulty, which GetRewardConfig resolves to a concrete reward.
			int rewardId = RandomService.Next (totalFrequency);

			RewardConfig reward = ChallengesConfigService.GetRewardConfig (difficulty, rewardId);

			ChallengeTaskState taskState = new ChallengeTaskState {
				TaskId = taskId,
				Difficulty = difficulty,
				TitleId = titleId,
				Requirement = requirement,
				WasStateChangeSeen = false,
				Reward = reward,
				TokenRewardAmount = ChallengesConfigService.GetPipsReward (difficulty),
				Uuid = Guid.NewGuid ().ToString ("N")
			};

			return taskState;
		}

		public ChallengeTaskState GetRandomActiveTaskState (ChallengeTaskState taskState)
		{
			var difficulty = taskState.Difficulty;

			// Task and title ids are picked independently. Both searches exclude the previous ids
			// read from the passed-in state, while the new state carries over only its difficulty.
			int taskId = GetValidTaskId (taskState);
			int titleId = GetValidTitleId (taskState);
			int requirement = ChallengesConfigService.GetTaskRequirement (taskId, difficulty);
			int totalFrequency = ChallengesConfigService.GetRewardTotalFrequency (difficulty).Value;
			int rewardId = RandomService.Next (totalFrequency);

			RewardConfig reward = ChallengesConfigService.GetRewardConfig (difficulty, rewardId);

			ChallengeTaskState returnValue = new ChallengeTaskState {
				TaskId = taskId,
				TitleId = titleId,
				Difficulty = difficulty,
				Requirement = requirement,
				WasStateChangeSeen = false,
				Reward = reward,
				TokenRewardAmount = ChallengesConfigService.GetPipsReward (taskState.Difficulty),			
				Uuid = Guid.NewGuid ().ToString ("N")
			};

			return returnValue;
		}

		private int GetValidTaskId (ChallengeTaskState taskState)
		{
			int counter = 0;

			var numTasks = ChallengesConfigService.GetTaskCount();
			int randomIndex = GetRandomIndex (numTasks);

			// The counter caps the walk at numTasks steps, which is enough to visit every id once;
			// if no id passes, the index where the walk stopped is returned.
			while (!IsValidTaskForSlot (randomIndex, taskState) && counter < numTasks) {
				randomIndex = GetNextTaskId (randomIndex, numTasks);
				counter++;
			}

			return randomIndex;
		}

		private int GetValidTitleId (ChallengeTaskState taskState)
		{
			int counter = 0;

			int randomIndex = GetRandomIndex (TaskTitleCount);

			while (!IsValidTitleForSlot (randomIndex, taskState) && counter < TaskTitleCount) {
				randomIndex = GetNextTaskId (randomIndex, TaskTitleCount);
				counter++;
			}

			return randomIndex;
		}

		private int GetRandomIndex (int numTasks)
		{
			// Shifts the draw up by one so that ids start at 1 rather than 0.
			return 1 + RandomService.Next (numTasks);
		}

		private bool IsValidTaskForSlot (int taskId, ChallengeTaskState taskState)
		{
			return IsTaskUnlocked(taskId) && ChallengesStateService.IsUniqueTask (taskId) && !taskState.WasTaskUsedPreviously (taskId) &&
				HasRequirementDefined (taskId, taskState);
		}

		private bool IsTaskUnlocked (int taskId)
		{
			var taskConfigOptional = ChallengesConfigService.GetTaskConfig(taskId);
				
			// A task with no config entry counts as locked.
			return taskConfigOptional.HasValue && IsTaskUnlocked(taskConfigOptional.Value);
		}

		private bool IsTaskUnlocked(ChallengeTaskConfig taskConfig)
		{
			// Each unlock condition is skipped when its configured threshold is 0, and all three
			// must hold.
			var isUnlockedByStars = taskConfig.Unlock.Stars == 0 || SceneStateService.TotalStars >= taskConfig.Unlock.Stars;
			var isUnlockedByEoc = taskConfig.Unlock.EndOfContent == 0 || IsMinStarsAwayTillEoc(taskConfig.Unlock.EndOfContent);
			var isUnlockedByPhotoCardDrop = taskConfig.Unlock.PhotoCardsDrop == 0 || (PhotobookStateService.GetMaximumDroppingCards() >= taskConfig.Unlock.PhotoCardsDrop);

			return isUnlockedByStars && isUnlockedByEoc && isUnlockedByPhotoCardDrop;
		}

		private bool IsMinStarsAwayTillEoc(int minStars)
		{
			var chapterCount = ChapterConfigService.GetAvailableChapterCount();
			
			var maximumStarsAvailable = SceneConstants.MaxStarsPerChapter * chapterCount;
			var starsCollected = SceneStateService.TotalStars;
			
			// Keeps the task available only while the player is at least minStars short of all
			// stars in the available chapters: with 300 reachable stars and minStars 50, it
			// qualifies up to 250 collected stars.
			return starsCollected <= maximumStarsAvailable - minStars;
		}

		private bool IsValidTitleForSlot (int titleId, ChallengeTaskState taskSlot)
		{
			return ChallengesStateService.IsUniqueTitle (titleId) && !taskSlot.WasTitleUsedPreviously (titleId);
		}

		private bool HasRequirementDefined (int taskId, ChallengeTaskState taskSlot)
		{
			// Ids without a positive requirement at this difficulty are rejected, so no random
			// task is built with requirement 0.
			return ChallengesConfigService.GetTaskRequirement (taskId, taskSlot.Difficulty) > 0;
		}

		private int GetNextTaskId (int index, int numTasks)
		{
			// Advances with wrap-around into 1..numTasks: with numTasks 10, index 5 goes to 6 and
			// index 10 goes back to 1, and an index above numTasks also folds back, so 12 becomes
			// 3.
			return index >= numTasks ? (index % numTasks) + 1 : index + 1;
		}
	}
}
