/*
 * Challenge difficulty levels serialised through EnumConverter, numbered Easy 0, Medium 1 and Hard
 * 2.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<ChallengeTaskDifficulty>))]
    public enum ChallengeTaskDifficulty // Network-Json: [Core], [BackEnd]
    {
        Easy,

        Medium,

        Hard
    }
}
