/*
 * Stores the ConfigVersion handed to Init and returns its version string; Init must run before
 * CurrentConfigVersion.
 */
using System;

namespace Alsanor.Adv5.Services
{
    public class ConfigVersionService
    {
        ConfigVersion config;

        public void Init(ConfigVersion config)
        {
            this.config = config;
        }

        public string CurrentConfigVersion()
        {
            return config.Version;
        }
    }
}
