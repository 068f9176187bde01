/*
 * Currencies serialised through EnumConverter; None is last (4), so an unset value is Coins, not
 * None.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<CurrencyType>))]
    public enum CurrencyType    // Network-Json: [Core], [BackEnd]
    {
        Coins,
        Diamonds,
        Compasses,
        Tips,
        None
    }
}
