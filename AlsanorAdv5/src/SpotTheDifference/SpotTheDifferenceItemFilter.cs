/*
 * Chooses which scene items appear and which of them become differences. Items are grouped by star
 * difficulty, and each group is cut to a seeded random sublist of up to 15, so the same seed gives
 * the same candidates. These lists are drawn from in difficulty order until the tier's object
 * count is filled. Differences are then taken from that pool per difficulty, using the tier's
 * count for each star and GetRandomSublist, which takes no seed.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceItemFilter
    {
        /// <summary>
        /// Cap on how many candidates each difficulty contributes before the pool is filled.
        /// </summary>
        private const int SceneItemsPerStar = 15;

        public List<HiddenObjectSceneItem> VisibleItems { get; private set; }

        public List<HiddenObjectSceneItem> DifferenceItems { get; private set; }

        public SpotTheDifferenceItemFilter(List<HiddenObjectSceneItem> sceneItems,
                                           SpotTheDifferenceTierConfig config,
                                           int itemPoolSeed)
        {
            VisibleItems = CreatePersistingItemPool(config,
                                                    sceneItems,
                                                    itemPoolSeed);

            DifferenceItems = CreateDifferenceItems(VisibleItems,
                                                    config);
        }

        private List<HiddenObjectSceneItem> CreatePersistingItemPool(SpotTheDifferenceTierConfig config,
                                                                     List<HiddenObjectSceneItem> sceneItems,
                                                                     int itemPoolSeed)
        {
            var differenceItems = new List<HiddenObjectSceneItem>();
            var itemsPerDifficulty = CreateRandomItemListPerStar(sceneItems,
                                                                 itemPoolSeed);

            var totalItems = 0;
            while (totalItems < config.ObjectsCount)
            {
                for (int difficulty = 0; totalItems < config.ObjectsCount && difficulty < SceneConstants.MaxStarsPerScene; difficulty++)
                {
                    // Only the shortfall is taken, so the pool never exceeds ObjectsCount. For
                    // example, with ObjectsCount 20 and 15 candidates at each star, star 0 gives
                    // 15 and star 1 gives the remaining 5.
                    var itemsNeededCount = config.ObjectsCount - totalItems;
                    var itemsToAdd = itemsPerDifficulty[difficulty]
                                     .Take(itemsNeededCount)
                                     .ToList();

                    differenceItems.AddRange(itemsToAdd);
                    totalItems += itemsToAdd.Count;
                }
            }

            return differenceItems;
        }

        private Dictionary<int, List<HiddenObjectSceneItem>> CreateRandomItemListPerStar(List<HiddenObjectSceneItem> sceneItems,
                                                                                         int itemPoolSeed)
        {
            var itemsPerDifficulty = SplitItemsByDifficulty(sceneItems);
            var randomItemsPerDifficulty = new Dictionary<int, List<HiddenObjectSceneItem>>();

            for (int star = 0; star < SceneConstants.MaxStarsPerScene; star++)
            {
                // Seeded sublist of at most SceneItemsPerStar items, so the candidates for a given
                // seed are stable. The indexing requires every star from 0 to MaxStarsPerScene - 1
                // to have at least one scene item; a missing difficulty key throws
                // KeyNotFoundException.
                randomItemsPerDifficulty[star] = itemsPerDifficulty[star].GetDeterministicRandomSublist(SceneItemsPerStar,
                                                                                                        itemPoolSeed);
            }

            return randomItemsPerDifficulty;
        }

        private List<HiddenObjectSceneItem> CreateDifferenceItems(List<HiddenObjectSceneItem> itemPool,
                                                                  SpotTheDifferenceTierConfig tierConfig)
        {
            // Regrouped from the pool, which may lack some difficulties; that is why ContainsKey
            // is checked below, and a star with no pooled items adds no differences.
            var itemsPerDifficulty = SplitItemsByDifficulty(itemPool);
            var differenceItems = new List<HiddenObjectSceneItem>();

            for (int difficulty = 0; difficulty < SceneConstants.MaxStarsPerScene; difficulty++)
            {
                var differenceCount = tierConfig.GetDifferenceCountAtStar(difficulty);
                if (itemsPerDifficulty.ContainsKey(difficulty))
                {
                    differenceItems.AddRange(itemsPerDifficulty[difficulty].GetRandomSublist(differenceCount));
                }
            }

            return differenceItems;
        }

        private Dictionary<int, List<HiddenObjectSceneItem>> SplitItemsByDifficulty(List<HiddenObjectSceneItem> sceneItems)
        {
            // Keys are only the Difficulty values that occur in the input; absent difficulties get
            // no entry.
            return sceneItems.GroupBy(hoItem => hoItem.Difficulty)
                             .ToDictionary(g => g.Key, g => g.ToList());
        }
    }
}
