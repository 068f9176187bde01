using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// The card at the end of the scene list that leads to the chapter's journal.
    /// </summary>
    public class JournalCard : SceneBrowserCard
    {
    }
}
