using System.Collections.Generic;
using TMPro;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Texts that show one value in several places (a label and its shadow, the variants of a
    /// header).
    /// </summary>
    public static class TextMeshProListExtensions
    {
        /// <summary>
        /// Sets the text of every label of the list.
        /// </summary>
        public static void SetText(this List<TextMeshProUGUI> texts, string text)
        {
            foreach (var label in texts)
            {
                label.text = text;
            }
        }
    }
}
