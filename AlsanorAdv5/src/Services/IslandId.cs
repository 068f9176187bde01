/*
 * Island numbers start at 1, so the zero default of this enum is not a defined island.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    [JsonConverter(typeof(IslandIdConverter))]
    public enum IslandId
    {
        Island_1 = 1,
        Island_2 = 2
    }
}
