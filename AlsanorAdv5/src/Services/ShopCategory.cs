/*
 * Shop tabs with explicit numbers 0 to 5 and their own JSON converter; All, 5, is a value of its
 * own, not a combination of flags.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
// ReSharper disable UnusedMember.Global
    [JsonConverter(typeof(ShopCategoryConverter))]
    public enum ShopCategory
    {
        None = 0,
        Instant = 1,
        Decoration = 2,
        Building = 3,
        Seasonal = 4,
        All = 5
    }
}
