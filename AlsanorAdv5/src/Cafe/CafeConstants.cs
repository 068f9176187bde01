/*
 * Mutable static float settings for cafe timings and alerts; none of them is readonly or const.
 */
namespace Alsanor.Adv5.Cafe
{
    public class CafeConstants
    {
        public static float SubScreenTransitionTime = 0.4f;
        public static float CafeBackgroundTransitionTime = 1f;
        public static float StartDrinkExpireAlertMinutes = 5f;
    }
}
