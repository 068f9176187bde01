/*
 * Downloads the locales for one chapter overview through the shared journal download flow, then
 * stores the returned JSON as that chapter's overview locales.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Adv5.Journal
{
    public class DownloadChapterOverviewLocalesCommand : DownloadJournalLocalesCommand
    {
        public DownloadChapterOverviewLocalesCommand(string chapterId)
            : base(chapterId)
        {
        }

        protected override void SaveDownloadedLocalisation(JSONNode json)
        {
            LocalisationService.AddChapterOverviewLocales(chapterId, json);
        }
    }
}
