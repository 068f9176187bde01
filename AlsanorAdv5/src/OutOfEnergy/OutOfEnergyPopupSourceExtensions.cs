/*
 * Maps each OutOfEnergyFunnelSource to one of two sets of string codes, one for purchase sources
 * and one for pay-funnel sources. Each method is a switch, and any value it does not list falls
 * through to "unknown".
 */
namespace Alsanor.Adv5.OutOfEnergy {
    public static class OutOfEnergyPopupSourceExtensions {
        /// <summary>
        /// Unlisted enum values, including any added later, return "unknown" rather than throwing.
        /// </summary>
        public static string ToPurchaseSource(this OutOfEnergyFunnelSource outOfEnergyFunnelSource) {
            switch (outOfEnergyFunnelSource) {
                case OutOfEnergyFunnelSource.EndRound:    return "end_round";
                case OutOfEnergyFunnelSource.Iso:         return "iso";
                case OutOfEnergyFunnelSource.SceneBrowser: return "sbrowser";
                case OutOfEnergyFunnelSource.SpotTheDifference: return "std";
                default: return "unknown";
            }
        }
        
        /// <summary>
        /// Differs from ToPurchaseSource for three sources. SpotTheDifference maps to "std" in both
        /// methods.
        /// </summary>
        public static string ToPayFunnelSource(this OutOfEnergyFunnelSource outOfEnergyFunnelSource) {
            switch (outOfEnergyFunnelSource) {
                case OutOfEnergyFunnelSource.EndRound:    return "end_of_round";
                case OutOfEnergyFunnelSource.Iso:         return "hud";
                case OutOfEnergyFunnelSource.SceneBrowser: return "scene_browser";
                case OutOfEnergyFunnelSource.SpotTheDifference: return "std";
                default: return "unknown";
            }
        }
    }
}
