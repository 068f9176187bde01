/*
 * References for advanced settings: notification toggles under a title, a personalised experience
 * confirm toggle under its own title, and a time travel panel with its text.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Settings
{
    public class SettingsAdvancedRoot : MonoBehaviour
    {
        public TextMeshProUGUI NotificationsTitleText;
        public ToggleView EnergyRefillNotificationToggle;
        public ToggleView UpgradeFinishedNotificationToggle;
        public ToggleView CoinsNotificationToggle;
        public ToggleView RetentionNotificationToggle;

        public TextMeshProUGUI PersonalisationTitleText;
        public ConfirmToggleView PersonalisedGameExperienceToggle;

        public GameObject TimeTravelPanel;
        public TextMeshProUGUI TimeTravelText;
    }
}
