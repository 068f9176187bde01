using System;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The backend environment the build talks to, with the ids and keys of its services and the
    /// hosts it connects to. Every host is on this machine (127.0.0.1). The current environment is
    /// named by the environment variable ADV5_ENV ("ci", "staging" or "production", the default);
    /// ADV5_SBS_PUBLIC_KEY is the game server's public key; ADV5_SBS_URL and ADV5_PUBSUB_URL give
    /// the game server's and its message service's addresses (Alsanor.Core.Network.SbsSettings,
    /// Alsanor.PubSub.PubSubSettings).
    /// </summary>
    public class AppEnvironment
    {
        public const string EnvironmentVariable = "ADV5_ENV";
        public const string SbsPublicKeyVariable = "ADV5_SBS_PUBLIC_KEY";

        public static readonly AppEnvironment CI = new AppEnvironment("ci", "adv5-ci");
        public static readonly AppEnvironment Staging = new AppEnvironment("staging", "adv5-staging");
        public static readonly AppEnvironment Production = new AppEnvironment("production", "adv5-production");

        private static AppEnvironment current;

        public readonly string EnvironmentID;
        public readonly string SBSGameId;
        public readonly string SoomlaAppKey;
        public readonly string ErrorAnalyticsGameId;

        private AppEnvironment(string environmentId, string gameId)
        {
            EnvironmentID = environmentId;
            SBSGameId = gameId;
            SoomlaAppKey = gameId + "-soomla";
            ErrorAnalyticsGameId = gameId + "-errors";
        }

        /// <summary>
        /// The game server's public key (base64 DER or PEM) that the signatures of its configs are
        /// checked with; none set, no config passes.
        /// </summary>
        public string SBSPublicKey
        {
            get { return System.Environment.GetEnvironmentVariable(SbsPublicKeyVariable) ?? string.Empty; }
        }

        public static AppEnvironment GetCurrent()
        {
            if (current == null)
            {
                current = FromId(System.Environment.GetEnvironmentVariable(EnvironmentVariable));
            }

            return current;
        }

        /// <summary>
        /// The environment of that id (case ignored); an unknown or empty id gives Production.
        /// </summary>
        public static AppEnvironment FromId(string environmentId)
        {
            foreach (var environment in new[] {CI, Staging, Production})
            {
                if (string.Equals(environment.EnvironmentID, environmentId, StringComparison.OrdinalIgnoreCase))
                {
                    return environment;
                }
            }

            return Production;
        }

        public override string ToString()
        {
            return EnvironmentID;
        }
    }
}
