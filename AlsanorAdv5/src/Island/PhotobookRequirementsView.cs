/*
 * Exposes Inspector-set references for a requirement entry: title, description, progress image,
 * checkmark and counter text. It declares no methods.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class PhotobookRequirementsView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;
        public Image RequirementProgress;
        public Image RequirementCheckmark;
        public TextMeshProUGUI RequirementCounterText;
    }
}
