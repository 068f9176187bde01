/*
 * Shared aviary keys and limits: format strings for localisation and image names that are filled
 * with string.Format, phase identifiers, numeric limits, and a per-phase count table.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Aviary
{
    public class AviaryConstants
    {
        public static readonly string DotTextEgg = "egg.dot.{0}";
        public static readonly string DotTextBird = "bird.dot.{0}";

        public static readonly string EggBark = "egg.bark.current_{0}";
        /// <summary>
        /// Takes two placeholders, e.g. string.Format(BirdBark, "x", 3) gives "bird.bark.x_3".
        /// </summary>
        public static readonly string BirdBark = "bird.bark.{0}_{1}";
        public static readonly string BirdEggBark = "eggbird.bark.generic_{0}";

        public static readonly string Phase1 = "phase1";
        public static readonly string Phase2 = "phase2";

        public static string EggImageName = "{0}-egg";
        public static string EggNameLocaKey = "popup.aviary.eggname.{0}";

        public static readonly int BarkAmount = 30;
        public static readonly int MaxPersistedBirdNames = 5;
        public static readonly int MaxCharCountBirdName = 20;
        public static readonly int PreDefinedBirdNamesAmount = 30;

        /// <summary>
        /// Only the Incubation and Hatching phases have entries; reading any other phase through
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<BirdPhase, int> BirdPhaseDotAmountForRandom = new Dictionary<BirdPhase, int>
        {
            { BirdPhase.Incubation, 68 },
            { BirdPhase.Hatching, 61 }
        };
    }
}
