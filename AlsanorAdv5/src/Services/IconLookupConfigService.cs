/*
 * Groups icon lookup configs by type and picks an icon id for an amount. Init must run first: it
 * rebuilds the groups and sorts each one by MaxValue ascending, and IconId relies on that order to
 * return the first entry whose MaxValue covers the amount.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class IconLookupConfigService
    {
        private readonly Dictionary<string, List<IconLookupConfig>> configsByType =
            new Dictionary<string, List<IconLookupConfig>>();

        public void Init(List<IconLookupConfig> configs)
        {
            // Clearing lets Init be called again without mixing in configs from an earlier call.
            configsByType.Clear();
            foreach (var config in configs)
            {
                configsByType.AddElementToList(config.Type, config);
            }

            foreach (var keyValue in configsByType)
            {
                keyValue.Value.Sort((IconLookupConfig x, IconLookupConfig y) => x.MaxValue.CompareTo(y.MaxValue));
            }
        }

        public OptionalResult<string> IconId(string type, int amount)
        {
            if (!configsByType.ContainsKey(type))
            {
                return OptionalResult<string>.None;
            }

            var configs = configsByType[type];
            for (var i = 0; i < configs.Count; ++i)
            {
                var config = configs[i];
                // The last entry also takes amounts above every MaxValue: with maxes 10 and 50,
                // both 30 and 80 give the second icon.
                if (amount <= config.MaxValue || i == configs.Count - 1)
                {
                    return OptionalResult<string>.Some(config.IconId);
                }
            }

            return OptionalResult<string>.None;
        }
    }
}
