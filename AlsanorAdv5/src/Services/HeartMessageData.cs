/*
 * Heart message payload: the gifted drink's id and the heart amount.
 */
namespace Alsanor.Adv5.Services
{
    using Newtonsoft.Json;

    public class HeartMessageData
    {
        [JsonProperty("udid")] public string Id;
        [JsonProperty("amount")] public int Amount;
    }
}
