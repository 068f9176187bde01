/*
 * Item rarity from Common to Legendary, serialised through EnumConverter; None is 0.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    [JsonConverter(typeof(EnumConverter<Rarity>))]
    public enum Rarity  // Network-Json: [Core]
    {
        None,
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary
    }
}
