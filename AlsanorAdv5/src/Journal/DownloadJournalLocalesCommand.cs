using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;

namespace Alsanor.Adv5.Journal
{
    /// <summary>
    /// Downloads the journal locales of a chapter (from the chapter's locale bundle, in the
    /// current language) and hands them to the LocalisationService. A failed download is logged
    /// and the texts stay as they were (their keys show).
    /// </summary>
    public class DownloadJournalLocalesCommand : ICommandAsync
    {
        private readonly NLog.Log Log = NLog.Log.Logger<DownloadJournalLocalesCommand>();

        protected readonly string chapterId;

        [Inject] public LocalisationService LocalisationService { protected get; set; }
        [Inject] public AssetBundleService AssetBundleService { protected get; set; }

        public DownloadJournalLocalesCommand(string chapterId)
        {
            this.chapterId = chapterId;
        }

        public IEnumerator Execute()
        {
            return AssetBundleService.LoadLocalisation(BundleName(), AssetName())
                .ContinueWith((JSONNode json) => SaveDownloadedLocalisation(json))
                .Catch(exception => Log.Warn("no journal locales for chapter {0}: {1}", chapterId, exception.Message));
        }

        /// <summary>
        /// The journal's texts join the game's texts.
        /// </summary>
        protected virtual void SaveDownloadedLocalisation(JSONNode json)
        {
            LocalisationService.AddGameLocales(json);
        }

        /// <summary>
        /// "chapters/001/chapter-001-locale" (under the development path in development
        /// localisation).
        /// </summary>
        private string BundleName()
        {
            var bundleName = string.Format("chapters/{0}/" + AssetBundleConstants.ChapterLocalesBundleFormat, chapterId);
            return DevLocaUtils.IsUsingDevelopmentLocalisation() ? DevLocaUtils.PrependDevPath(bundleName) : bundleName;
        }

        private string AssetName()
        {
            return string.Format(AssetBundleConstants.LocaleJournalAssetNameFormat,
                DevLocaUtils.GetAssetPathChanges(), LocalisationService.CurrentBundleLocale, chapterId);
        }
    }
}
