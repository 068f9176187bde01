/*
 * Activity kinds serialised through EnumConverter: None is 0, SeasonComplete 1 and DrinkFinished
 * 2.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<ActivityType>))]
    public enum ActivityType    // Network-Json: [Core], [BackEnd]
    {
        None,
        SeasonComplete,

        DrinkFinished
    }
}
