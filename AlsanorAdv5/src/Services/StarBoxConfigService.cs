using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The star box and mastery box cards, the rewards their info popups list, and how full the
    /// mastery counter must be before a box drops an iso item.
    /// </summary>
    public class StarBoxConfigService
    {
        private StarBoxConfig config = new StarBoxConfig();
        private StarBoxesInfoConfig infoConfig = new StarBoxesInfoConfig();

        public void Init(StarBoxConfig starBoxConfig, StarBoxesInfoConfig starBoxesInfoConfig)
        {
            config = starBoxConfig ?? new StarBoxConfig();
            infoConfig = starBoxesInfoConfig ?? new StarBoxesInfoConfig();
        }

        public int DropIsoItemThreshold
        {
            get { return config.DropIsoItemThreshold; }
        }

        public List<StarBoxCardConfig> StarBoxCards
        {
            get { return (config.StarStarBoxes ?? new StarBoxCardConfig[0]).ToList(); }
        }

        public List<StarBoxCardConfig> MasteryBoxCards
        {
            get { return (config.MasteryStarBoxes ?? new StarBoxCardConfig[0]).ToList(); }
        }

        public List<StarBoxItemInfoConfig> GetStarBoxRewardItems()
        {
            return (infoConfig.StarBoxItems ?? new StarBoxItemInfoConfig[0]).ToList();
        }

        public List<StarBoxItemInfoConfig> GetMasteryBoxRewardItems()
        {
            return (infoConfig.MasteryBoxItems ?? new StarBoxItemInfoConfig[0]).ToList();
        }
    }
}
