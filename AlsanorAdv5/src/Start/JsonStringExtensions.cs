using Alsanor.Foundation.Json;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Reads a server's JSON answer into T with the JSON library's settings.
    /// </summary>
    public static class JsonStringExtensions
    {
        public static T Deserialize<T>(this string json)
        {
            return JSON.Deserialize<T>(json);
        }
    }
}
