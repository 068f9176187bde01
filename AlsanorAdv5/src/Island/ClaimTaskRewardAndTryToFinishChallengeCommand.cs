/*
 * Claims one finished challenge task and, when that meets the chase prize requirements, also
 * claims the challenge reward; it then plays the reward animations. Execute makes all state
 * changes inside one GameStateService.Save callback while HUD updates are paused, and only
 * afterwards starts the visual chain. That chain flies the rewards, shows the fullscreen challenge
 * reward if the challenge finished, and finally unlocks the popup. The injected popup controller
 * is used throughout to lock the slots and closing, hide slot rewards and drive the event token
 * drawer.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class ClaimTaskRewardAndTryToFinishChallengeCommand : ICommandAsync
    {
        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }
        
        [Inject]
        public ChallengesConfigService ChallengesConfigService { private get; set; }
        
        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ChallengesPopupController ChallengesPopupController { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }
        
        [Inject]
        public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        
        [Inject]
        public DooberUIController DooberUIController { private get; set; }

        private readonly ChallengeTaskDifficulty taskDifficulty;
        private readonly FinishedChallengeTaskView finishedTaskView;
        private readonly RewardController rewardController;
        /// <summary>
        /// Captured at construction. It decides both whether event tokens are granted and whether
        /// their animation plays.
        /// </summary>
        private bool isEventRunning;
        /// <summary>
        /// Set only when the challenge finishes. It keeps the claimed reward controller for the
        /// fullscreen reward, which is shown after SelectNewChallengeCommand has already run.
        /// </summary>
        private RewardController claimedChallengeReward;

        public ClaimTaskRewardAndTryToFinishChallengeCommand(ChallengeTaskDifficulty taskDifficulty, 
            FinishedChallengeTaskView finishedTaskView, RewardController rewardController, bool isEventRunning)
        {
            this.taskDifficulty = taskDifficulty;
            this.finishedTaskView = finishedTaskView;
            this.rewardController = rewardController;
            this.isEventRunning = isEventRunning;
        }

        public IEnumerator Execute()
        {
            // HUD view updates are held while the Save callback claims resources, and they resume
            // right after it.
            HudViewControllerService.PreventUpdates();

            bool couldClaimTask = false;
            bool challengeIsFinished = false;
            GameStateService.Save(() =>
            {
                // Completion is checked only after a successful task claim, because that claim is
                // what can meet the requirements.
                couldClaimTask = TryClaimTaskReward();
                if (couldClaimTask)
                {
                    challengeIsFinished = ChallengesStateService.ChasePrizeRequirementsMet();

                    if (challengeIsFinished)
                    {
                        GiveChallengeReward();
                        ChallengesPopupController.SetSlotsInteractable(false);
                        ChallengesStateService.TrackChallenge("complete");
                        // Creates the next challenge in the same save, right after the old
                        // challenge's reward is claimed.
                        InjectionService.Inject(new SelectNewChallengeCommand()).Execute();
                    }
                }
            });

            HudViewControllerService.ContinueUpdates();

            // When TryFinishTask refuses, nothing is hidden or locked, and the returned coroutine
            // does nothing.
            if (!couldClaimTask)
            {
                return Coroutines.Coroutines.Empty();
            }

            finishedTaskView.StateActionButton.gameObject.SetActive(false);

            // Closing is turned back on only in RewardAnimationFinished, at the end of the chain
            // below.
            ChallengesPopupController.SetCanClosePopup(false);

            return SpawnRewards()
                .ContinueWith(() => ShowFullscreenChaseReward(challengeIsFinished))
                .ContinueWith(() => RewardAnimationFinished(challengeIsFinished));
        }

        private void GiveChallengeReward()
        {
            claimedChallengeReward = ChallengesStateService.RewardController;
            TrackChallengeIncome(ChallengesStateService.RewardController);
            ChallengesStateService.RewardController.Claim();
        }

        private IEnumerator SpawnRewards()
        {
            // Each delay is scaled by a curve. The curve is evaluated at the preceding reward's
            // doober count relative to MaxDooberAmount, clamped to the range 0.001 to 1.
            int pipDooberCount = DooberUIController.GetDooberParticleCount(ResourceType.ChallengePip, ChallengesConfigService.GetPipsReward(taskDifficulty));
            float pipDooberProgress = Mathf.Clamp(pipDooberCount / finishedTaskView.MaxDooberAmount, 0.001f, 1f);
            int mainRewardDooberCount = DooberUIController.GetDooberParticleCount(rewardController.Config.GetResourceType(), rewardController.Amount);
            float mainRewardDooberProgress = Mathf.Clamp(mainRewardDooberCount / finishedTaskView.MaxDooberAmount, 0.001f, 1f);

            float timeScaleFactor = finishedTaskView.TimeScaleFactorCurve.Evaluate(pipDooberProgress);
            float mainRewardDelay = finishedTaskView.MainRewardDelay * timeScaleFactor;
            // The event delay counts from the same start as the main delay, so the main delay is
            // added to it. Example: with MainRewardDelay 0.5 and a curve value of 0.8, the main
            // reward starts at 0.4 s; with EventRewardDelay 1.0 and a curve value of 0.6, the
            // event reward starts at 0.4 + 0.6 = 1.0 s.
            float eventRewardDelay = mainRewardDelay + finishedTaskView.EventRewardDelay * finishedTaskView.TimeScaleFactorCurve.Evaluate(mainRewardDooberProgress);

            // The pip and main rewards below are started on their own and are not awaited. Only
            // the delayed event reward coroutine is returned, so the caller's chain waits for the
            // event delay and the event animation, not for the other two.
            WaitForSeconds mainRewardEnumerator = new WaitForSeconds(mainRewardDelay);
            WaitForSeconds eventRewardEnumerator = new WaitForSeconds(eventRewardDelay);

            // Show task reward
            ShowTaskReward().StartAndCatch();
            // Show main reward
            ((IEnumerator)Coroutines.Coroutines.Yield(mainRewardEnumerator))
                .ContinueWith(() => ShowMainReward())
                .StartAndCatch();
            // Show event reward
            return ((IEnumerator)Coroutines.Coroutines.Yield(eventRewardEnumerator))
                .ContinueWith(() => ShowEventReward());
        }

        private IEnumerator ShowFullscreenChaseReward(bool challengeIsFinished)
        {
            // Only a finished challenge gets the fullscreen popup. It is force loaded and shows
            // the stored claimed reward; once that finishes, all slot views are refreshed for the
            // newly selected challenge.
            if (challengeIsFinished)
            {
                return PopupLoader
                    .ForceLoad<FullscreenRewardRoot, FullscreenRewardController>(true)
                    .ContinueWith(controller =>
                        controller.ShowAndAwait<ChallengesFullscreenRewardController>(
                            claimedChallengeReward, 0))
                    .ContinueWith(() =>
                        {
                            ChallengesPopupController.UpdateAllViews();
                        }
                    );
            }
            return Coroutines.Coroutines.Empty();
        }

        private bool TryClaimTaskReward()
        {
            // TryFinishTask is the single gate: the task reward, the event tokens and the tracking
            // all follow only when it succeeds.
            bool couldClaimTask = ChallengesStateService.TryFinishTask(taskDifficulty);
            if (couldClaimTask)
            {
                rewardController.Claim();

                if (isEventRunning)
                {
                    // Tokens are looked up by using the difficulty value as an index into
                    // TokensPerTaskDifficulty. SpawnEventTokensRewardDoobers reads the same entry,
                    // so the animation matches the amount given.
                    int eventTokensReward = TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.TokensPerTaskDifficulty[(int)taskDifficulty];
                    TimeLimitedEventStateService.AddProgress(eventTokensReward, "challenges");
                }

                TrackTaskIncome(rewardController);
            }

            return couldClaimTask;
        }

        private IEnumerator ShowMainReward()
        {
            return SpawnRewardDoobers(rewardController.Config)
                .ContinueWith(() => ChallengesPopupController.HideCurrencyReward(taskDifficulty));
        }

        private IEnumerator ShowTaskReward()
        {
            return SpawnPipsRewardDoobers()
                .ContinueWith(() => ChallengesPopupController.HidePipReward(taskDifficulty));
        }

        private IEnumerator ShowEventReward()
        {
            // Without a running event the token step is skipped; this flag was fixed at
            // construction.
            if (!isEventRunning)
            {
                return Coroutines.Coroutines.Empty();
            }

            // Steps run in order: open the drawer, fly the tokens, hide the slot's token reward,
            // then close the drawer.
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() => ChallengesPopupController.OpenEventTokenDrawer())
                .ContinueWith(() => SpawnEventTokensRewardDoobers())
                .ContinueWith(() => ChallengesPopupController.HideEventTokenReward(taskDifficulty))
                .ContinueWith(() => ChallengesPopupController.CloseEventTokenDrawer());
        }

        /// <summary>
        /// Undoes the locks set in Execute. The chase prize bar is refreshed only when a challenge
        /// was completed.
        /// </summary>
        private void RewardAnimationFinished(bool challengeGotCompleted)
        {
            ChallengesPopupController.SetSlotsInteractable(true);
            ChallengesPopupController.SetCanClosePopup(true);
            if (challengeGotCompleted)
            {
                ChallengesPopupController.UpdateChasePrizeProgress();
            }
        }

        private IEnumerator SpawnRewardDoobers(RewardConfig config)
        {
            // The flight starts at the finished task view's world position, converted to screen
            // space through the canvas's world camera. It uses the popup canvas sorting order.
            var startPosition = finishedTaskView.TaskRewardImage.canvas.worldCamera
                .WorldToScreenPoint(finishedTaskView.transform.position);

            ResourceType resourceType = config.GetResourceType();

            var rewardConfig = DooberFlyConfigFactory
                .CreateChallengesTaskRewardDooberConfig(config, startPosition, ChallengesPopupController.SceneRoot.Canvas.sortingOrder);

            ResourceDooberFlyCommand command = InjectionService.Inject(new ResourceDooberFlyCommand(resourceType, rewardConfig));
            return command.Execute();
        }

        private IEnumerator SpawnPipsRewardDoobers()
        {
            var startPosition = finishedTaskView.TaskRewardImage.canvas.worldCamera
                .WorldToScreenPoint(finishedTaskView.transform.position);
            
            // The pip amount comes from the config for this difficulty, the same value that sizes
            // the pip doober count in SpawnRewards.
            int rewardAmount = ChallengesConfigService.GetPipsReward(taskDifficulty);

            var rewardConfig = DooberFlyConfigFactory
                .CreateChallengesTaskPipDooberConfig(rewardAmount, startPosition, ChallengesPopupController.SceneRoot.Canvas.sortingOrder, true);

            ResourceDooberFlyCommand command = InjectionService.Inject(new ResourceDooberFlyCommand(ResourceType.ChallengePip, rewardConfig));
            return command.Execute();
        }

        private IEnumerator SpawnEventTokensRewardDoobers()
        {
            var startPosition = finishedTaskView.TaskRewardImage.canvas.worldCamera
                .WorldToScreenPoint(finishedTaskView.transform.position);
            
            int rewardAmount = TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.TokensPerTaskDifficulty[(int)taskDifficulty];

            var rewardConfig = DooberFlyConfigFactory
                .CreateChallengesTaskEventDooberConfig(rewardAmount, startPosition, ChallengesPopupController.SceneRoot.Canvas.sortingOrder, true);

            ResourceDooberFlyCommand command = InjectionService.Inject(new ResourceDooberFlyCommand(ResourceType.EventToken, rewardConfig));
            return command.Execute();
        }

        private void TrackTaskIncome(RewardController rewardController)
        {
            // Adds the "challenges" source and the "task" subtype to the reward's default tracking
            // parameters. TrackChallengeIncome below does the same with "complete".
            var parameters = rewardController.DefaultTrackingParameters();
            parameters["stype"] = "challenges";
            parameters["stype2"] = "task";
            TrackingService.Track("income", parameters);
        }

        private void TrackChallengeIncome(RewardController challengeRewardController)
        {
            var parameters = challengeRewardController.DefaultTrackingParameters();
            parameters["stype"] = "challenges";
            parameters["stype2"] = "complete";
            TrackingService.Track("income", parameters);
        }
    }
}
