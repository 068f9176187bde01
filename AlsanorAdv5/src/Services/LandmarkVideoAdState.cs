/*
 * Landmark video ad progress from None through Watched to Claimed, serialised through
 * EnumConverter; None is 0.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<LandmarkVideoAdState>))]
    public enum LandmarkVideoAdState    // Network-Json: [Core], [BackendEnum]
    {
        None,
        Watched,
        Claimed
    }
}
