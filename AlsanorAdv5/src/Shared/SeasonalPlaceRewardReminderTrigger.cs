using Alsanor.Coroutines;
using System;
using Alsanor.Adv5.Services;
using Tutorial = Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    /// <summary>
    /// This reminder is shown when the season is complete but no rewards have been claimed.
    /// A season is complete when all the required items have been found and
    /// there has been no claim yet for current season, pop up reminder to get rewards from season collection.
    /// </summary>
    public class SeasonalPlaceRewardReminderTrigger : SeasonalPopupTrigger
    {
        /// <summary>
        /// Fires only after seasonal content has loaded and a current season exists.
        /// </summary>
        public override bool CanTrigger()
        {
            if (!SeasonalDownloader.IsLoaded || SeasonalStateService.CurrentSeason.HasNothing)
            {
                return false;
            }

            var state = SeasonalStateService.CurrentSeason.Value;
            var hasRewards = state.HasReward();
            var isComplete = state.IsComplete();
            // Despite the name, this is true when CollectionCompleted is still its default value,
            // meaning nothing has been claimed yet.
            var claimed = state.CollectionCompleted == default(DateTime);
            return hasRewards && isComplete && claimed;
        }

        public override void Trigger()
        {
            // Tracks the completion action before the base popup is triggered.
            SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Complete, string.Empty, Tutorial.SeasonalTutorialConstants.TutorialStep.None);
            base.Trigger();
        }
    }
}
