/*
 * Returns the sequential bark count for a landmark, with the aviary id using its own count and
 * every other id sharing one.
 */
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
    public static class LandmarkConfigExtension
    {
        public static int SequentialBarkCount(this IsoItemConfig config)
        {
            if (config.Id == LandmarkConstants.AviaryId)
            {
                return LandmarkConstants.SequentialBarkCountAviary;
            }

            return LandmarkConstants.SequentialBarkCount;
        }
    }
}
