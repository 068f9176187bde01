using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Progress of a seasonal state against its config; every member needs Config to be set.
    /// </summary>
    public static class SeasonalStateExtensions
    {
        /// <summary>
        /// The state's IsComplete, as a plain static (callers import it with using static).
        /// </summary>
        public static bool IsComplete(SeasonalState state)
        {
            return state.IsComplete();
        }

        /// <summary>
        /// The state's HasReward, as a plain static.
        /// </summary>
        public static bool HasReward(SeasonalState state)
        {
            return state.HasReward();
        }

        /// <summary>
        /// Collected points as 0 to 1: 30 of 120 gives 0.25.
        /// </summary>
        public static float CurrentProgress(this SeasonalState state)
        {
            return Progress(state.CollectedCurrency, state.Config.CurrencyNeeded);
        }

        /// <summary>
        /// Expected points (placed items, finished or not) as 0 to 1.
        /// </summary>
        public static float ExpectedProgress(this SeasonalState state)
        {
            return Progress(Mathf.Max(state.ExpectedCurrency, state.CollectedCurrency), state.Config.CurrencyNeeded);
        }

        /// <summary>
        /// The text key of the season's centre piece name (plain static: callers import it with
        /// using static).
        /// </summary>
        public static string MasterpieceLocaKey(SeasonalState state)
        {
            return string.Format("iso.{0}.name", state.Config.CenterPiece.Id);
        }

        /// <summary>
        /// The text key of the season's name.
        /// </summary>
        public static string SeasonLocaKey(SeasonalState state)
        {
            return string.Format("seasonal.{0}", state.Id);
        }

        private static float Progress(int amount, int needed)
        {
            // A season that needs nothing counts as full.
            return needed <= 0 ? 1f : Mathf.Clamp01((float) amount / needed);
        }
    }
}
