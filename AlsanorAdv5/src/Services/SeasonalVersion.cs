/*
 * Lists seasonal version modes, including forced ones, serialized to JSON by an enum converter.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    [Newtonsoft.Json.JsonConverter(typeof(EnumConverter<SeasonalVersion>))]
    public enum SeasonalVersion
    {
        Unset,
        V1,
        V2,
        ForceV1,
        ForceV2
    }
}
