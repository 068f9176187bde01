/*
 * Builds IsoItemState objects for fixed map items whose configs are made in code rather than
 * loaded: unlocked region clouds, plus the boat, plane, cargo ship, mailbox and truck at set grid
 * origins. Two injected services feed it: RegionConfigService supplies the region configs that
 * decide where clouds go, and ConstantsConfigService supplies the star thresholds for the boat and
 * plane. Both must be injected before CreateUnlockedRegions, CreateBoatItem or CreatePlaneItem is
 * called; the other methods read neither. Every item it creates gets its own new config object and
 * BaseFlowers of 0.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Services
{
    public class StaticIsoItemFactory
    {
        public StaticIsoItemFactory()
        {
        }

        [Inject]
        public RegionConfigService RegionConfigService
        {
            // The setter is public so injection can fill it, while the private getter keeps reads
            // inside this class.
            private get;
            set;
        }

        [Inject]
        public ConstantsConfigService ConstantsConfigService
        {
            private get; 
            set;
        }

        /// <summary>
        /// The passed list is only read, never changed. With no item of id "300" or "301", every
        /// non-subregion config gets a cloud; with three configs, one of them a subregion, and one
        /// remover at another config's origin, the result holds one cloud.
        /// </summary>
        public List<IsoItemState> CreateUnlockedRegions(List<IsoItemState> isoItems)
        {
            var unlockedRegions = new List<IsoItemState>();

            // A copy, so removing entries below leaves the service's own list alone.
            var allRegionConfigs = RegionConfigService.Configs.ToList();

            // Regions at the origin of an item with id "300" or "301" get no unlocked cloud.
            var removers = isoItems.FindAll(item => item.Id == "300" || item.Id == "301");

            // Removal runs before the loop, so a config at a remover's origin is gone before any
            // cloud could be made for it.
            removers.ForEach(item =>
            {
                // Matches by Origin, so every config at that origin is removed.
                allRegionConfigs.RemoveAll(config => config.Origin == item.Origin);
            });

            // initial state is just the remaining random regions, not the planned ones.
            foreach (var remainingRegion in allRegionConfigs)
            {
                // Subregions never get their own cloud.
                if (remainingRegion.IsSubregion())
                {
                    continue;
                }

                // A new config per cloud means changing one cloud's config leaves the others
                // untouched.
                var isoItem = CreateUnlockedCloud();
                // The cloud takes its position from the region config, so its origin always
                // matches a config origin.
                isoItem.Origin = remainingRegion.Origin;

                unlockedRegions.Add(isoItem);
            }

            return unlockedRegions;
        }

        /// <summary>
        /// The config is built here instead of looked up in the config service, so GroundTileConfig
        /// stays unset.
        /// </summary>
        public IsoItemState CreateUnlockedCloud()
        {
            // Id "unlocked_region" is the one FindUnlockableRegions leaves out.
            var isoItemConfig = new IsoItemConfig
            {
                Id = "unlocked_region",
                Category = IsoItemCategory.Region,
                Size = 0,
                Behaviour = new IsoItemBehaviourConfig()
            };

            var isoItem = new IsoItemState
            {
                Id = isoItemConfig.Id,
                BaseFlowers = 0,
                Config = isoItemConfig
            };

            return isoItem;
        }

        /// <summary>
        /// The star threshold is read on each call, so a changed constants config affects only
        /// items created afterwards.
        /// </summary>
        public IsoItemState CreateBoatItem()
        {
            // The boat stays locked until the player has VisitFriendsStarsThreshold stars.
            var starsRequired = ConstantsConfigService.TutorialConstantsConfig.VisitFriendsStarsThreshold;
            var unlockConfig = new IsoItemConfig.UnlockConfig { Stars = starsRequired };

            var isoItemBoat = new IsoItemConfig
            {
                Id = "visit_friends",
                Unlock = unlockConfig,
                Category = IsoItemCategory.StaticItem,
                Size = 2,
                Behaviour = new IsoItemBehaviourConfig()
            };

            // The origin (35, 65) is fixed and ignores the island.
            var isoItem = new IsoItemState
            {
                Id = isoItemBoat.Id,
                BaseFlowers = 0,
                Config = isoItemBoat,
                Origin = new IntVector(35, 65),
            };

            return isoItem;
        }
        
        /// <summary>
        /// Built the same way as the boat, but with its own stars constant and a fixed origin of
        /// (55, 35).
        /// </summary>
        public IsoItemState CreatePlaneItem()
        {
            // The plane needs AlsanorNetworkConfig.StarsRequired stars.
            var starsRequired = ConstantsConfigService.AlsanorNetworkConfig.StarsRequired;
            var unlockConfig = new IsoItemConfig.UnlockConfig { Stars = starsRequired };
            
            var isoItemPlane = new IsoItemConfig
            {
                Id = "alsanor_network",
                Unlock = unlockConfig,
                Category = IsoItemCategory.StaticItem,
                Size = 2,
                Behaviour = new IsoItemBehaviourConfig()
            };
            
            var isoItem = new IsoItemState
            {
                Id = isoItemPlane.Id,
                BaseFlowers = 0,
                Config = isoItemPlane,
                Origin = new IntVector(55, 35)
            };
            
            return isoItem;
        }

        /// <summary>
        /// This is the only item here whose position depends on the island passed in.
        /// </summary>
        public IsoItemState CreateCargoShipItem(IslandId island)
        {
            // no starsRequired just yet
            var unlockConfig = new IsoItemConfig.UnlockConfig();

            var isoItemCargoShip = new IsoItemConfig
            {
                Id = "storage",
                Unlock = unlockConfig,
                Category = IsoItemCategory.StaticItem,
                Size = 2,
                Behaviour = new IsoItemBehaviourConfig()
            };

            // Island_1 puts it at (41, 40); every other island at (41, 38).
            var pos = island == IslandId.Island_1
                ? new IntVector(41, 40)
                : new IntVector(41, 38);

            var isoItem = new IsoItemState {
                Id = isoItemCargoShip.Id,
                BaseFlowers = 0,
                Config = isoItemCargoShip,
                Origin = pos,
            };

            return isoItem;
        }
        
        /// <summary>
        /// Like the truck, it has Size 1 and sets no star requirement, and it places itself at a
        /// fixed origin without reading any service.
        /// </summary>
        public IsoItemState CreateMailboxItem()
        {
            var unlockConfig = new IsoItemConfig.UnlockConfig();

            var isoItemMailbox = new IsoItemConfig
            {
                Id = "mailbox",
                Unlock = unlockConfig,
                Category = IsoItemCategory.StaticItem,
                Size = 1,
                Behaviour = new IsoItemBehaviourConfig()
            };

            var isoItem = new IsoItemState {
                Id = isoItemMailbox.Id,
                BaseFlowers = 0,
                Config = isoItemMailbox,
                Origin = new IntVector(42, 47),
            };

            return isoItem;
        }

        /// <summary>
        /// Its config id is "truck", so a search with FindWithConfigId for this item has to use
        /// that id.
        /// </summary>
        public IsoItemState CreateDailyLoginBonusItem()
        {
            var unlockConfig = new IsoItemConfig.UnlockConfig();

            var isoItemTruck = new IsoItemConfig
            {
                Id = "truck",
                Unlock = unlockConfig,
                Category = IsoItemCategory.StaticItem,
                Size = 1,
                Behaviour = new IsoItemBehaviourConfig()
            };

            var isoItem = new IsoItemState {
                Id = isoItemTruck.Id,
                BaseFlowers = 0,
                Config = isoItemTruck,
                Origin = new IntVector(43, 51),
            };

            return isoItem;
        }
    }
}
