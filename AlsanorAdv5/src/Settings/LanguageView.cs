/*
 * One language row: selection icon, name label and button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Settings
{
    public class LanguageView : MonoBehaviour
    {
        public Image Icon;
        public TextMeshProUGUI Text;
        public Button Button;
    }
}
