/*
 * Shared per-scene state: the chosen scene and tier configs and a count of differences found. Init
 * resets the count, and each Collect adds one. FoundAllItems is true only when the count equals
 * the tier's DifferencesCount exactly, and the completion bonus depends on it.
 */
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceSession
    {
        public SceneConfig SceneConfig { get; private set; }
        public SpotTheDifferenceTierConfig TierConfig { get; private set; }
        public int DifferencesFound { get; private set; }

        public void Init(SceneConfig sceneConfig, SpotTheDifferenceTierConfig tierConfig)
        {
            SceneConfig = sceneConfig;
            TierConfig = tierConfig;
            DifferencesFound = 0;
        }

        public void Collect()
        {
            DifferencesFound += 1;
        }

        public bool FoundAllItems()
        {
            return DifferencesFound == TierConfig.DifferencesCount;
        }
    }
}
