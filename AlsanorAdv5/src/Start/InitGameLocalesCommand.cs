using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// The game's texts from the CDN's game locale bundle ("locale/game-locale", the language's
    /// "texts.json"), in the language that InitBundledLocalesCommand chose; without the bundle the
    /// start goes on and those texts show their keys.
    /// </summary>
    public class InitGameLocalesCommand : ICommandAsync
    {
        private readonly NLog.Log Log = NLog.Log.Logger<InitGameLocalesCommand>();

        [Inject] public AssetBundleService AssetBundleService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }

        public IEnumerator Execute()
        {
            var assetName = string.Format("{0}/locales/{1}/{2}", AssetBundleConstants.BundleRoot,
                LocalisationService.CurrentBundleLocale, AssetBundleConstants.GameLocalesAssetName);
            return AssetBundleService.LoadLocalisation(AssetBundleConstants.GameLocalesBundlePath, assetName)
                .ContinueWith(json => { LocalisationService.AddGameLocales(json); })
                .Catch(e => Log.Warn("no game texts: {0}", e.Message));
        }
    }
}
