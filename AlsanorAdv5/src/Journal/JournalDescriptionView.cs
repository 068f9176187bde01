/*
 * Holds Inspector-assigned title, subtitle and body texts, a canvas group and a spinner object.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Adv5.Journal
{
    public class JournalDescriptionView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI SubTitleText;
        public TextMeshProUGUI BodyText;
        public CanvasGroup CanvasGroup;
        public GameObject Spinner;
    }
}
