/*
 * Builds IsoItemState instances and attaches the configs found for their Id. Placed items start at
 * level 0 at a grid position, while storage items start at level 1 with no position. AssignConfigs
 * logs a warning and leaves Config unset when the lookup fails. Otherwise it also resolves the
 * ground tile config, substituting a fallback Ground config when that id has none.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class IsoItemStateHelper
    {
        private static readonly Log Log = NLog.Log.Logger<IsoItemStateHelper>(); 
        
        public IsoItemStateHelper()
        {
            
        }
        
        public static IsoItemState CreateIsoItemFromConfig(IsoItemConfig config, IntVector position, IsoItemConfigService isoItemConfigService)
        {
            // TempPosition starts equal to Origin, so the item begins with no pending move.
            var isoItem = new IsoItemState
            {
                Id = config.Id,
                Level = 0,
                Origin = position,
                TempPosition = position
            };

            AssignConfigs(isoItem, isoItemConfigService);
            return isoItem;
        }

        public static IsoItemState CreateStorageIsoItem(string isoItemId, IsoItemConfigService isoItemConfigService)
        {
            var isoItem = new IsoItemState
            {
                Id = isoItemId,
                Level = 1 //Buildings always enter at level 1
            };
            
            AssignConfigs(isoItem, isoItemConfigService);
            return isoItem;
        }

        public static void AssignConfigs(IsoItemState isoItem, IsoItemConfigService isoItemConfigService)
        {
            var search = isoItemConfigService.GetConfig(isoItem.Id);

            if (!search.HasValue)
            {
                Log.Warn("Couldn't find Config for Iso Item Id {0}", isoItem.Id);
                // GroundTileConfig is also left unset on this path, so later code reading Config
                // or GroundTileConfig receives null.
                return;
            }
            
            var config = search.Value;
            isoItem.Config = config;
            isoItem.GroundTileConfig = GetGroundTileConfig(config.GroundTileId, isoItemConfigService);
        }
        
        private static IsoItemConfig GetGroundTileConfig(string isoItemId, IsoItemConfigService isoItemConfigService)
        {
            //as some tile states may depend on other tile states and others don't we have to make sure that a config is there when those are spawned
            var search = isoItemConfigService.GetConfig(isoItemId);
            if (search.HasValue)
            {
                return search.Value;
            }
            
            // A new fallback object is created on each call rather than shared. Its Ground
            // category is what lets dependent tiles still be spawned.
            var config = new IsoItemConfig
            {
                Id = "fallback_ground_tile",
                Category = IsoItemCategory.Ground
            };

            return config;
        }
    }
}
