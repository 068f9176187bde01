/*
 * Removes subregion items that are no longer surrounded on the grid map. Region items are first
 * collected and filtered into a separate list. Each one is then removed with a
 * RemoveRegionCommand, all inside one game-state save.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class RemoveUnlockedSubregionsCommand : ICommand
    {
        [Inject]
        public RegionConfigService RegionConfigService { private get; set; }

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject]
        public GridMap GridMap { private get; set; }
        
        [Inject]
        public IGameStateService GameStateService { get; set; }
        
        [Inject]
        public InjectionService InjectionService { get; set; }

        public void Execute()
        {
            IEnumerable<IsoItemState> regions = IsoItemStateService.CurrentIsoItems.FindWithCategory(IsoItemCategory.Region);
            // Candidates are gathered first and removed afterwards, so every removal happens
            // within the single Save call below.
            var subregionsToRemove = new List<IsoItemState>();
            foreach (var region in regions)
            {
                RegionConfig regionConfig = RegionConfigService.ConfigAt(region.Origin);
                // Regions with no config at their origin are skipped.
                if (regionConfig != null && regionConfig.IsSubregion() && !GridMap.IsRegionSurrounded(region))
                {
                    subregionsToRemove.Add(region);
                }
            }
            
            GameStateService.Save(() =>
            {
                foreach (IsoItemState subregionState in subregionsToRemove)
                {
                    InjectionService.Inject(new RemoveRegionCommand(subregionState, true)).Execute();
                }
            });
        }
    }
}
