/*
 * Chooses which prefab from IsoItemsRoot builds the view for an iso item, keyed by the item
 * state's id string.
 */
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core {
    public static class IsoItemsRootExtension {
        public static IsoItemView GetIsoItemViewPrefab(this IsoItemsRoot isoItemsRoot, IsoItemState isoItemState) {
            switch (isoItemState.Id) {
                // Ids "unlocked_region" and "300" share the region prefab and "301" uses the
                // sub-region prefab. Every other id falls back to the general item prefab.
                case "unlocked_region":
                case "300":
                    return isoItemsRoot.RegionPrefab;
                
                case "301":
                    return isoItemsRoot.SubRegionPrefab;
                
                default:
                    return isoItemsRoot.IsoItemViewPrefab;
            }
        }
    }
}
