using UnityEngine;

namespace Alsanor.Adv5.Settings
{
    /// <summary>
    /// General settings for autoplay feature.
    /// </summary>
    public class AutoplaySettings : MonoBehaviour
    {
        /// <summary>
        /// Container for estimation of autoplay score per star collected.
        /// </summary>
        public int[] ScoreEstimatesPerStar = new int[] { 262400, 340800, 436800, 478400, 539200, 539200 };
    }
}
