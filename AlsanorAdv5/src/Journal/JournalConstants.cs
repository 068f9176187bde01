/*
 * Localisation keys for the journal's subtitle and body text.
 */
namespace Alsanor.Adv5.Journal
{
    public static class JournalConstants
    {
        public const string JournalSubtitleLocaKey = "journal.subtitle";

        public const string JournalBodyTextLocaKey = "journal.text";
    }
}
