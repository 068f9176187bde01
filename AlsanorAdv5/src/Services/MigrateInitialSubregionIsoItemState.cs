using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    // Loads all the subregions. If this loader stops working, the
    // placement will fall back to the default, even though it's
    // neither a default SeasonalConfig placement or a regular placement.
    public class MigrateInitialSubregionIsoItemState : IMigration 
    {
        [Inject] public RegionConfigService RegionConfigService { private get; set; }

        public void Migrate(GameState gameState)
        {
            // Loads all the subregions. If this loader stops working, the
            // placement will fall back to the default, even though it's
            // neither a default SeasonalConfig placement or a regular placement.
            foreach(RegionConfig regionConfig in this.RegionConfigService.Configs)
            {
                // Appends one item with id 301 at each subregion's origin. Earlier 301 entries are
                // not removed here. MigrateIslandRegions removes and rebuilds the full set.
                if(regionConfig.IsSubregion())
                {
                    IsoItemState item = new IsoItemState()
                    {
                        Id = "301",
                        Origin = new IntVector(regionConfig.Origin.X, regionConfig.Origin.Y)
                    };
                    gameState.UserState.IsoItemState.Add(item);
                }
            }
        }
    }
}
