using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    /// <summary>
    /// Readies the island just switched to: its items get their tooltips in the fresh tooltip
    /// controller (they show once the island map closes and the tooltips are displayed).
    /// </summary>
    public class PrepareIslandCommand : ICommand
    {
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }

        public void Execute()
        {
            foreach (var isoItem in IsoItemStateService.CurrentIsoItems.Where(item => item.Config != null).ToList())
            {
                IslandTooltipsController.CreateTooltip(isoItem);
            }
        }
    }
}
