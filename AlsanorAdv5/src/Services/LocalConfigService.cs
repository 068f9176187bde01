/*
 * Serves game configuration by layering JSON text assets bundled under the Resources "config"
 * folder over the configuration from an SbsConfigService that it creates itself. Init must run
 * first: it parses every asset, keys it by asset name, then injects the inner service, starts it
 * and returns its coroutine. GetConfig and GetVersionConfig both read one merged JSON object whose
 * top-level keys are the asset names. A/B test and personalisation calls go straight to the inner
 * service.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Foundation.Json;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class LocalConfigService : IConfigService
    {
        private SbsConfigService sbsConfigService;
        /// <summary>
        /// Parsed asset contents keyed by asset name; Dictionary.Add throws if two assets share a
        /// name.
        /// </summary>
        private readonly Dictionary<string, JSONNode> localConfigs = new Dictionary<string, JSONNode>();
        private readonly NLog.Log Log = NLog.Log.Logger<LocalConfigService>();

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Init()
        {
            var configs = Resources.LoadAll("config", typeof(TextAsset)).Cast<TextAsset>();
            foreach (var config in configs)
            {
                localConfigs.Add(config.name, JSON.Deserialize(config.text));
                Log.Info("localConfigs.Add {0}", config.name);
                Log.Info("{0}:{1}", config.name, config.text);
            }

            // The inner service is built here rather than injected, so every other member needs
            // Init to have run first; before that this field is null.
            sbsConfigService = InjectionService.Inject(new SbsConfigService());
            return sbsConfigService.Init();
        }

        public SupportedVersionConfig GetVersionConfig()
        {
            return JSON.Deserialize<SupportedVersionConfig>(GetConfigJson());
        }

        public Config GetConfig()
        {
            Config config = sbsConfigService.GetConfig();

            var configJson = GetConfigJson();
            // Local values win. PopulateObject writes the merged local JSON over the inner
            // service's Config, and Replace makes objects and lists from the local JSON replace
            // the existing ones rather than merge into them.
            JsonConvert.PopulateObject(configJson, config, new JsonSerializerSettings
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace
            });
            return config;
        }

        public string ABTestGroups()
        {
            return sbsConfigService.ABTestGroups();
        }

        public string PersonalisationString()
        {
            return sbsConfigService.PersonalisationString();
        }

        public void OverrideABTestGroups(string newGroups)
        {
            sbsConfigService.OverrideABTestGroups(newGroups);
        }

        public void RevertABTestGroups()
        {
            sbsConfigService.RevertABTestGroups();
        }

        private string GetConfigJson()
        {
            // Writes each entry as "name" : value between braces, with a comma before every entry
            // but the first. Each value is inserted exactly as AsString returns it, without
            // quoting, so it must already be JSON text.
            var json = new StringBuilder();
            json.AppendLine("{");
            var delimiter = string.Empty;
            foreach (var config in localConfigs)
            {
                json.AppendFormat("{0}\"{1}\" : {2}",
                    delimiter, config.Key, config.Value.AsString());

                if (delimiter == string.Empty)
                {
                    delimiter = ",";
                }
            }
            json.AppendLine("}");
            return json.ToString();
        }
    }
}
