using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Lays the grid of an island: the world position of its origin from the island's view
    /// parameters (where the view config has them), then the grid map with the current items.
    /// </summary>
    public class InitGridmapCommand : ICommand
    {
        private readonly IslandId island;

        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IslandViewConfigService IslandViewConfigService { private get; set; }

        public InitGridmapCommand(IslandId island)
        {
            this.island = island;
        }

        public void Execute()
        {
            try
            {
                Grid.SetWorldToGridOffset(IslandViewConfigService.GetWorldToGridOffset(island));
            }
            catch (KeyNotFoundException)
            {
                // No view parameters for the island: the grid starts at the world's origin.
                Grid.SetWorldToGridOffset(UnityEngine.Vector2.zero);
            }
            GridMap.Init();
        }
    }
}
