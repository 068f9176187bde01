using System;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core {
    public static class IsoItemCategoryExtension {
        public static bool IsRegion(this IsoItemCategory category) {
            return category == IsoItemCategory.Region;
        }
        
        public static bool IsStaticItem(this IsoItemCategory category) {
            return category == IsoItemCategory.StaticItem;
        }

        /// <summary>
        /// Region and Landmark each have their own controller. Every other category uses
        /// IsoItemViewController.
        /// </summary>
        public static Type GetViewControllerType(this IsoItemCategory category) {
            if(category == IsoItemCategory.Region) {
                return typeof(IsoItemRegionViewController);
            }
            
            if(category == IsoItemCategory.Landmark) {
                return typeof(LandmarkItemViewController);
            }
            
            return typeof(IsoItemViewController);
        }

        /// <summary>
        /// Batched sorting is required for categories that have one GameObject that represents multiple
        /// Islanders (which are GameObjects as well). This is the case for the categories here
        /// </summary>
        /// <returns>boolean whether we use batched sorting or not</returns>
        public static bool UseBatchedSorting(this IsoItemCategory category) {
            return category == IsoItemCategory.Decoration
                || category == IsoItemCategory.Obstacle
                || category == IsoItemCategory.Shrub;
        }

        /// <summary>
        /// Returns true if an IsoItem has ground tiles. Corn fields are excluded although they are building types,
        /// because the ground tiles are placed as custom rendered polygon objects, as they are dynamic.
        /// </summary>
        public static bool HasGroundTiles(this IsoItemCategory category) {
            // Returns true only for the four categories listed.
            return category == IsoItemCategory.Decoration 
                || category == IsoItemCategory.Building 
                || category == IsoItemCategory.Shrub
                || category == IsoItemCategory.Obstacle;
        }
    }
}
