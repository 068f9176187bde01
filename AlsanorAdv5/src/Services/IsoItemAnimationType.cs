/*
 * How an iso item animation plays, serialised through EnumConverter: Loop 0, Reverse 1, Yoyo 2 and
 * Clock 3.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<IsoItemAnimationType>))]
    public enum IsoItemAnimationType // Network-Json: [Core]
    {
        Loop,
        Reverse,
        Yoyo,
        Clock
    }
}
