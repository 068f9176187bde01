using System;

namespace Alsanor.PubSub
{
    /// <summary>
    /// Where the PubSub websocket is: the environment variable ADV5_PUBSUB_URL, else the stand-in
    /// message server on this machine. The app's environment settings may set it before Init.
    /// </summary>
    public static class PubSubSettings
    {
        public const string DefaultEndpointUrl = "ws://127.0.0.1:18765/pubsub/v1/users/websocket";

        private static string endpointUrl;

        public static string EndpointUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(endpointUrl))
                {
                    return endpointUrl;
                }
                var fromEnvironment = Environment.GetEnvironmentVariable("ADV5_PUBSUB_URL");
                return string.IsNullOrEmpty(fromEnvironment) ? DefaultEndpointUrl : fromEnvironment;
            }
            set { endpointUrl = value; }
        }
    }
}
