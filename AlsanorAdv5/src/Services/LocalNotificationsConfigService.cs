/*
 * Holds the local notification configs indexed by id after Init, and answers lookups by id.
 */
using System.Collections.Generic;
using System.Linq;
using NLog;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class LocalNotificationsConfigService
    {
        private Dictionary<string, LocalNotificationsConfig> configs;
        private readonly NLog.Log Log = NLog.Log.Logger<LocalNotificationsConfigService>();

        public void Init(IEnumerable<LocalNotificationsConfig> items)
        {
            // ToDictionary throws on a duplicate or null Id, and every lookup throws until Init
            // has run.
            configs = items.ToDictionary(item => item.Id, item => item);
        }

        public bool IsActive(string id)
        {
            return configs.ContainsKey(id) && configs[id].Active;
        }

        public OptionalResult<LocalNotificationsConfig> GetConfig(string id)
        {
            LocalNotificationsConfig config;
            // A missing id only logs a warning; config stays null, and the result is created from
            // that null.
            if (!configs.TryGetValue(id, out config))
            {
                Log.Warn("Failed getting Config with Id ({0})", id);
            }
            return OptionalResult.Create(config);
        }
    }
}
