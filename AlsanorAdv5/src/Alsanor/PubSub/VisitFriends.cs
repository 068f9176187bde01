namespace Alsanor.PubSub
{
    using Newtonsoft.Json;

    /// <summary>
    /// Payload giving a friend's id, name and x/y position.
    /// </summary>
    public class VisitFriends
    {
        [JsonProperty("id")] public int Id;

        [JsonProperty("name")] public string Name;

        [JsonProperty("x")] public int X;

        [JsonProperty("y")] public int Y;
    }
}
