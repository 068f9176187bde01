namespace Alsanor.PubSub
{
    using Newtonsoft.Json;

    /// <summary>
    /// our type that is used to communicate with the server and send/receive messages
    /// </summary>
    public class IntegrationTest
    {
        [JsonProperty("a")] public string A;
    }
}
