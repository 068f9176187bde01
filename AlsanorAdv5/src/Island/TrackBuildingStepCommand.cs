/*
 * Sends a building_step tracking event for an iso item. Execute builds a dictionary with the item
 * id, step level, lowercased category, remaining timer and speed-up flag. It adds the item's
 * season id when one exists and passes the result to the tracking service.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class TrackBuildingStepCommand : ICommand
    {
        [Inject]
        public SeasonalConfigService SeasonalConfigService { private get; set; }
        [Inject]
        public ITrackingService TrackingService { private get; set; }

        private readonly IsoItemState isoItem;
        private readonly int level;
        private readonly int timeLeft;
        private readonly bool isSpeedUp;

        public TrackBuildingStepCommand(IsoItemState isoItem, int timeLeft, bool isSpeedUp)
        {
            this.isoItem = isoItem;
            // The level is read when the command is built, so a level change before Execute
            // doesn't alter the event.
            this.level = isoItem.Level;
            this.timeLeft = timeLeft;
            this.isSpeedUp = isSpeedUp;
        }

        /// <summary>
        /// For steps that have no timer, the event reports timer 0 and spd_up false.
        /// </summary>
        public TrackBuildingStepCommand(IsoItemState isoItem, int level)
        {
            this.isoItem = isoItem;
            this.level = level;
            this.timeLeft = 0;
            this.isSpeedUp = false;
        }

        public void Execute()
        {
            var data = new Dictionary<string, object>();
            data.SafeAdd("itemid", isoItem.Id);
            data.SafeAdd("step", level);
            data.SafeAdd("stype", isoItem.Config.Category.ToString().ToLower());
            data.SafeAdd("timer", timeLeft);
            data.SafeAdd("spd_up", isSpeedUp);

            var seasonId = SeasonalConfigService.GetSeasonIdForIsoItem(isoItem.Id);
            // Items outside any season send no season key at all.
            if (seasonId.HasValue)
            {
                data.SafeAdd("season", seasonId.Value);
            }

            TrackingService.Track("building_step", data);
        }
    }
}
