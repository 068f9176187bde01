/*
 * Store tabs numbered explicitly 0 to 4 with their own JSON converter; None is 0.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
// ReSharper disable UnusedMember.Global
    [JsonConverter(typeof(StoreCategoryConverter))]
    public enum StoreCategory
    {
        None = 0,
        Diamonds = 1,
        Coins = 2,
        Starbox = 3,
        Sales = 4
    }
}
