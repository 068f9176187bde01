/*
 * Finishes an adventure scene once it is won. It closes the session, builds reward controllers
 * from the session's rewards, and places the state changes inside a GameStateService.Save
 * callback. After that it completes the controller, sends funnel and round-end tracking, reports
 * energy income and adds an error-analytics breadcrumb. Replays skip the mailbox message and the
 * volume-mastery update.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Adventure
{
    class CompleteAdventureSceneCommand : ICommand
    {
        [Inject]
        public AdventureController AdventureController { private get; set; }

        [Inject]
        public SceneStateService SceneStateService{ private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }

        public void Execute()
        {
            AdventureSession.Finish();

            // Rewards are built before Save so that one array serves both ClaimRewards inside the
            // callback and TrackIncome afterwards.
            var rewards = RewardControllerFactory.Create(AdventureSession.Rewards());

            // Scene completion, the mailbox message, volume progress and reward claims all run in
            // this callback. When they run relative to the lines after it depends on Save.
            GameStateService.Save(() =>
            {
                SceneStateService.FinishAdventureScene(AdventureController.SceneConfig.SceneId);
                SendMailboxMessage();
                UpdateVolumeProgress();
                ClaimRewards(rewards);
            });

            AdventureController.Complete();
            AdventureSession.SendFunnelTracking();
            AdventureSession.SendRoundEndTracking (SceneOutcome.Won);

            TrackIncome(rewards);

            this.ErrorAnalyticsService.AddBreadcrumb("finish scene: " + this.AdventureController.SceneConfig.SceneId);
        }

        void SendMailboxMessage()
        {
            if(!AdventureSession.IsReplay)
                MailboxStateService.AddSceneProgressNotificationMessage();
        }

        void UpdateVolumeProgress()
        {
            if(!AdventureSession.IsReplay)
                InjectionService.Inject(new UpdateVolumeMasteredCommand(AdventureController.SceneConfig)).Execute();
        }

        void ClaimRewards(RewardController[] rewards)
        {
            foreach(var reward in rewards)
                reward.Claim();
        }

        void TrackIncome(RewardController[] rewards)
        {
            // Only Energy rewards are summed. For example, energy rewards of 5 and 10 plus a
            // non-energy reward give 15, and nothing is tracked when the sum stays 0.
            int income = 0;

            foreach(var reward in rewards)
            {
                if(reward.Config.Type == RewardType.Energy)
                    income += reward.Amount;
            }

            if(income > 0)
            {
                var parameter = new Dictionary<string, object>();
                parameter[ "stype" ] = "adv_scene";
                parameter["currency"] = "energy";
                parameter["qty"] = income;

                TrackingService.Track("income", parameter);
            }
        }
    }
}
