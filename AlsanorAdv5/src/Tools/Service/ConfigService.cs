/*
 * Downloads the game config for the current app environment and builds an IsoItemConfigService
 * from its iso item list. Init only returns the coroutine. The IsoItemConfigService field stays
 * unset until a caller runs that coroutine to completion.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Services.AssetBundleManager;


namespace Alsanor.Adv5.Tools.Service
{
    public class ConfigService
    {
        public IsoItemConfigService IsoItemConfigService;

        public ConfigService()
        {
        }

        public IEnumerator Init()
        {
            var url = SBSCDNUtils.GetUrl(AppEnvironment.GetCurrent());

            // The inner step turns the downloaded JSON into its IsoItems list; the outer step
            // hands that list to IniConfigService.
            return Coroutines.Coroutines.ContinueWith(
                       Coroutines.Coroutines.ContinueWith(DownloadHelper.DownloadText(url, null, 0), (string json) =>
                       {
                           var config = SBSCDNUtils.ExtractGameConfigFromOldConfigJson(json);
                           return config.IsoItems;
                       }),
                       (List<IsoItemConfig> isoItems) => { IniConfigService(isoItems); });
        }

        private void IniConfigService(List<IsoItemConfig> IsoItems)
        {
            IsoItemConfigService = new Alsanor.Adv5.Services.IsoItemConfigService();
            IsoItemConfigService.Init(IsoItems);
        }
    }
}
