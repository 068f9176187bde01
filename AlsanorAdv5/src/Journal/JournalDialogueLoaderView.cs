/*
 * Holds Inspector-assigned references to a canvas group and a description text.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Journal
{
    public class JournalDialogueLoaderView : MonoBehaviour
    {

        public CanvasGroup CanvasGroup;
        public TextMeshProUGUI Description;
    }
}
