using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public static class SceneDifficultyConfigExtensions
    {
        /// <summary>
        /// Returns the highest difficulty key whose item amount is non-zero, or 0 when every amount
        /// is zero or the map is empty.
        /// </summary>
        public static int GetMaxDifficulty(this SceneDifficultyConfig config)
        {
            var maxDifficulty = 0;
            foreach (KeyValuePair<int, int> pair in config.Difficulty.ItemAmountAtDifficulty)
            {
                //the current difficulty is greater than the max difficulty, 
                //and it should not ignore an item at this difficulty(amount 0 = ignore)
                if (pair.Key > maxDifficulty && pair.Value != 0)
                {
                    maxDifficulty = pair.Key;
                }
            }

            return maxDifficulty;
        }

        public static int GetAmountAtDifficulty(this SceneDifficultyConfig config, int difficulty)
        {
            // Throws KeyNotFoundException when the difficulty has no entry; callers must pass a
            // key present in the map.
            return config.Difficulty.ItemAmountAtDifficulty[difficulty];
        }
    }
}
