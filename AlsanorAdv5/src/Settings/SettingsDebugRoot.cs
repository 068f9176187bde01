/*
 * References for the settings debug panel: a crash report text, button, dropdown and toggle
 * prefabs, autoplay settings and a confirm popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Settings
{
    public class SettingsDebugRoot : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI CrashReportText;
        public Button DebugButtonPrefab;
        public Dropdown DebugDropdownPrefab;
        public Toggle DebugTogglePrefab;
        public AutoplaySettings AutoPlaySettings;
        public ConfirmPopupRoot ConfirmPopupRoot;
    }
}
