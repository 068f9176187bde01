using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Runs the feature triggers (tutorials, reminders, popups) at the points the island asks for.
    /// The triggers of an origin are asked in the order listed here and only the first whose
    /// CanTrigger returns true runs, so one feature starts at a time and the list sets priority.
    /// Each call makes fresh triggers, because some keep what CanTrigger found for Trigger.
    /// </summary>
    public class FeatureTriggerController
    {
        [Inject] public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// Per origin, the order in which triggers are asked: a notification the player answered
        /// and a tutorial under way come first, then the tutorials of new features, then the
        /// popups and reminders.
        /// </summary>
        private readonly Dictionary<TriggerOrigin, Func<IFeatureTrigger>[]> triggers = new Dictionary<TriggerOrigin, Func<IFeatureTrigger>[]>
        {
            {
                TriggerOrigin.IslandLoaded, new Func<IFeatureTrigger>[]
                {
                    () => new EnergyRefillNotificationTrigger(),
                    () => new SeasonalTutorialContinueTrigger(),
                    () => new Play3rdSceneTutorialTrigger(),
                    () => new IslandMapTutorialTrigger(),
                    () => new LandmarkTutorialTrigger(),
                    () => new VisitingFriendsTutorialTrigger(),
                    () => new ChallengesTutorialTrigger(),
                    () => new StorageTutorialTrigger(),
                    () => new PlayerProfileFollowUpTutorialTrigger(),
                    () => new UnlockLandmarkTrigger(),
                    () => new FacebookConnectEnergyRewardTrigger(),
                    () => new FacebookConnectPopupTrigger(),
                    () => new AnniversaryPopupTrigger(),
                    () => new SalePopupTrigger(),
                    () => new SeasonalPlaceRewardReminderTrigger(),
                    () => new MailboxNotificationTrigger(),
                }
            },
            {
                TriggerOrigin.SceneUnlockPopupClosed, new Func<IFeatureTrigger>[]
                {
                    () => new UpgradeBuildingTutorialTrigger(),
                }
            },
            {
                TriggerOrigin.IsoItemPlacementFinished, new Func<IFeatureTrigger>[]
                {
                    () => new SeasonalTutorialContinueTrigger(),
                }
            },
        };

        private bool skipIslandLoaded;

        /// <summary>
        /// The next island arrival starts no feature, so a popup asked for on the way there does
        /// not compete with one.
        /// </summary>
        public void SkipTriggers()
        {
            skipIslandLoaded = true;
        }

        public void Trigger(TriggerOrigin origin)
        {
            if (origin == TriggerOrigin.IslandLoaded && skipIslandLoaded)
            {
                skipIslandLoaded = false;
                return;
            }

            foreach (var create in triggers[origin])
            {
                var trigger = InjectionService.Inject(create());
                if (trigger.CanTrigger())
                {
                    trigger.Trigger();
                    return;
                }
            }
        }
    }
}
