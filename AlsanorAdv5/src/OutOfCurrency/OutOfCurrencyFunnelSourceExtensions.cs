/*
 * Maps each OutOfCurrencyFunnelSource value to a snake_case label, with two separate tables: one
 * for payment details and one for the pay funnel. The tables are not interchangeable. Some sources
 * have a case in only one of them, and some get different spellings, so callers must pick the
 * method that matches where the string is sent. A value with no case returns an empty string
 * rather than throwing.
 */
namespace Alsanor.Adv5.OutOfCurrency
{
    public static class OutOfCurrencyFunnelSourceExtensions
    {
        /// <summary>
        /// Payment-details label; for example SpeedUpUpgrade gives "speed_upgrade" here but
        /// "speed_up_upgrade" from ToPayFunnelSource.
        /// </summary>
        public static string ToPaymentDetailsSource(this OutOfCurrencyFunnelSource outOfCurrencyFunnelSource)
        {
            switch (outOfCurrencyFunnelSource)
            {
                case OutOfCurrencyFunnelSource.ClearObstacle:
                    return "clear_obstacles";
                case OutOfCurrencyFunnelSource.SpeedUpUpgrade:
                    return "speed_upgrade";
                case OutOfCurrencyFunnelSource.RegionUnlock:
                    return "region_unlock";
                case OutOfCurrencyFunnelSource.ConfirmPlacement:
                    return "confirm_placement";
                case OutOfCurrencyFunnelSource.UpgradeBuilding:
                    return "upgrade_building";
                case OutOfCurrencyFunnelSource.OutOfEnergy:
                    return "out_of_energy";
                case OutOfCurrencyFunnelSource.JuneNameChange:
                    return "name_change";
                // The abbreviated "lco" exists only in this table; ToPayFunnelSource has no
                // LifeCycleOffer case, so it returns an empty string for it.
                case OutOfCurrencyFunnelSource.LifeCycleOffer:
                    return "lco";
                case OutOfCurrencyFunnelSource.Iso:
                    return "iso";
                // Shortened form; the pay-funnel table spells this "scene_browser".
                case OutOfCurrencyFunnelSource.SceneBrowser:
                    return "sbrowser";
                case OutOfCurrencyFunnelSource.EndRound:
                    return "end_round";
                case OutOfCurrencyFunnelSource.VisitFriends:
                    return "visit_friends";
                // ConfirmShrubPlacement and OutOfCurrency, which the pay-funnel table maps, land
                // here and yield an empty string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Pay-funnel label, which has its own spellings, such as "clear_obstacle" (singular) and
        /// "end_of_round".
        /// </summary>
        public static string ToPayFunnelSource(this OutOfCurrencyFunnelSource outOfCurrencyFunnelSource)
        {
            switch (outOfCurrencyFunnelSource)
            {
                case OutOfCurrencyFunnelSource.ClearObstacle:
                    return "clear_obstacle";
                case OutOfCurrencyFunnelSource.SpeedUpUpgrade:
                    return "speed_up_upgrade";
                case OutOfCurrencyFunnelSource.RegionUnlock:
                    return "region_unlock";
                case OutOfCurrencyFunnelSource.ConfirmPlacement:
                    return "confirm_placement";
                case OutOfCurrencyFunnelSource.ConfirmShrubPlacement:
                    return "confirm_shrub_placement";
                case OutOfCurrencyFunnelSource.UpgradeBuilding:
                    return "upgrade_building";
                case OutOfCurrencyFunnelSource.OutOfEnergy:
                    return "out_of_energy";
                case OutOfCurrencyFunnelSource.JuneNameChange:
                    return "name_change";
                case OutOfCurrencyFunnelSource.Iso:
                    return "iso";
                case OutOfCurrencyFunnelSource.SceneBrowser:
                    return "scene_browser";
                case OutOfCurrencyFunnelSource.EndRound:
                    return "end_of_round";
                case OutOfCurrencyFunnelSource.VisitFriends:
                    return "visit_friends";
                case OutOfCurrencyFunnelSource.OutOfCurrency:
                    return "out_of_currency";
                // LifeCycleOffer lands here, so callers get an empty string instead of "lco".
                default:
                    return string.Empty;
            }
        }
    }
}
