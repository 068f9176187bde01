// Stand-in for the Google Play Games plug-in: PlayGamesPlatform. Calls are logged while DebugLogEnabled and
// incremental achievement steps are kept in Steps; nothing reaches Google.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public readonly Dictionary<string, int> Steps = new Dictionary<string, int>();

        public static PlayGamesPlatform Activate()
        {
            Record("Activate");
            return Instance;
        }

        public void SignOut()
        {
            Record("SignOut");
        }

        /// <summary>Raises the achievement's steps to the given count; steps never go down.</summary>
        public void SetStepsAtLeast(string achievementId, int steps, Action<bool> callback)
        {
            Record($"SetStepsAtLeast {achievementId} {steps}");
            int current;
            if (!Steps.TryGetValue(achievementId, out current) || current < steps)
                Steps[achievementId] = steps;
            callback?.Invoke(true);
        }

        private static void Record(string call)
        {
            if (DebugLogEnabled)
                Console.WriteLine("[PlayGamesPlatform] " + call);
        }
    }
}
