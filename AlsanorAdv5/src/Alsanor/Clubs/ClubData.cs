/*
 * Generic wrapper that reads or writes any payload under the JSON key "data".
 */
using Newtonsoft.Json;

namespace Alsanor.Clubs
{
    public class ClubData<T>
    {
        [JsonProperty("data")]
        public T Data;
    }
}
