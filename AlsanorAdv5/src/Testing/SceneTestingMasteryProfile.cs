/*
 * A named rule sets how much mastery a test play awards. The earned amount can pass through
 * unchanged, or the award can be forced to a fixed share of what the next star needs.
 */
using UnityEngine;

namespace Alsanor.Adv5.Testing
{
    public class SceneTestingMasteryProfile
    {
        public readonly string Name;
        private readonly float playSessionsPerStar;
        private readonly bool overrideScore;

        public SceneTestingMasteryProfile(string name, float playSessionsPerStar)
        {
            Name = name;
            this.playSessionsPerStar = playSessionsPerStar;
            this.overrideScore = true;
        }

        public SceneTestingMasteryProfile(string name)
        {
            Name = name;
            this.playSessionsPerStar = 0;
            this.overrideScore = false;
        }

        /// <summary>
        /// With playSessionsPerStar 3 and 10 needed, the long divided by the float gives 3.33, and
        /// CeilToInt makes it 4, so three plays reach the star. When the profile does not override,
        /// masteryEarned is returned unchanged and playSessionsPerStar (0) is never used.
        /// </summary>
        public long CalculateEarnedMastery(long masteryEarned, long masteryNeededForNextStar)
        {
            return overrideScore ? Mathf.CeilToInt(masteryNeededForNextStar / playSessionsPerStar) : masteryEarned;
        }
    }
}
