/*
 * Template ids for shrub-placement push notifications, with a variant for no name.
 */
namespace Alsanor.Adv5.Services
{
    public class PushyConstants
    {
        public static string PlaceShrubTemplate = "place_shrub";
        public static string PlaceShrubNoNameTemplate = "place_shrub_unknown";
    }
}
