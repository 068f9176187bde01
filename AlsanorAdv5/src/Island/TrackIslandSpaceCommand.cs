/*
 * Reports how the island's tiles are used in an island_space tracking event, reading every count
 * from the injected grid map.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class TrackIslandSpaceCommand : ICommand
    {
        [Inject]
        public GridMap GridMap { private get; set; }
        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void Execute()
        {
            // Unlocked space is total space minus clouded tiles, e.g. 400 total with 120 under
            // clouds gives 280.
            var availableIslandSpace = GridMap.TotalIslandSpace - GridMap.TilesOccupiedByClouds;
            var data = new Dictionary<string, object>();
            data.SafeAdd("island", GridMap.TotalIslandSpace);
            data.SafeAdd("unlocked", availableIslandSpace);
            data.SafeAdd("used", GridMap.TilesOccupiedByAllItems);

            data.SafeAdd("shrubs", GridMap.TilesOccupiedByShrubs);
            data.SafeAdd("obstacles", GridMap.TilesOccupiedByObstacles);
            data.SafeAdd("clouds", GridMap.TilesOccupiedByClouds);
            // Free space is taken from the grid map, not derived from the counts above.
            data.SafeAdd("available", GridMap.TotalFreeSpace);

            TrackingService.Track("island_space", data);
        }
    }
}
