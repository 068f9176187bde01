/*
 * Async command that sets the language, then chains two asset bundle loads of locale JSON: game
 * text first, peer group names second. Each helper fills a format constant with the current bundle
 * locale to name the asset, loads it from a fixed bundle path and passes the returned JSON to
 * AddGameLocales. The peer names therefore land in the same game locale data as the main text.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Start
{
    public class InitBundledLocalesCommand : ICommandAsync
    {
        [Inject] public AssetBundleService AssetBundleService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public IEnumerator Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init bundled locales");
            // Called before either helper reads CurrentBundleLocale.
            LocalisationService.InitLanguage();

            // The lambda defers calling DownloadPeerGroupNames until ContinueWith invokes it, so
            // the peer names locale is read then rather than now.
            return DownloadBundledLocalisation()
                .ContinueWith(() => DownloadPeerGroupNames());
        }

        private IEnumerator DownloadBundledLocalisation()
        {
            var mainBundlePath = AssetBundleConstants.BundledGameLocalesBundlePath;
            var localeIdentifier = LocalisationService.CurrentBundleLocale;
            var assetName =
                string.Format(AssetBundleConstants.BundledGameLocalesAssetNameFormat, localeIdentifier);
            return AssetBundleService.LoadLocalisation(mainBundlePath, assetName)
                .ContinueWith(json => { LocalisationService.AddGameLocales(json); });
        }

        private IEnumerator DownloadPeerGroupNames()
        {
            var mainBundlePath = AssetBundleConstants.PeerNamesLocalesBundlePath;
            var localeIdentifier = LocalisationService.CurrentBundleLocale;
            var assetName = string.Format(AssetBundleConstants.LocalePeerNamesAssetNameFormat, localeIdentifier);
            return AssetBundleService.LoadLocalisation(mainBundlePath, assetName)
                .ContinueWith(json => { LocalisationService.AddGameLocales(json); });
        }
    }
}
