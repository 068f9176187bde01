/*
 * Holds serialized scene references for the basic settings panel. These are music and sound-effect
 * labels and sliders, a help button with its touch receiver and caption, and texts for the user id
 * and version. It also holds the language title, selection button and selection text. The class
 * has no logic of its own.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using TMPro;

namespace Alsanor.Adv5.Settings
{
    public class SettingsBasicRoot : UnityEngine.MonoBehaviour
    {
        public TextMeshProUGUI MusicLabel = null;
        public TextMeshProUGUI SfxLabel = null;

        public BetterSlider MusicSlider = null;
        public BetterSlider SFXSlider = null;

        public NotificationIslandButtonView HelpButton = null;

        public TouchInteractionReceiver HelpTouchInteractionReceiver = null;

        public TextMeshProUGUI HelpButtonText = null;
        public TextMeshProUGUI SbsUserIdText = null;
        public TextMeshProUGUI VersionText = null;
        public TextMeshProUGUI LanguageTitleText = null;
        public UnityEngine.UI.Button LanguageSelectionButton = null;
        public TextMeshProUGUI LanguageSelectionText = null;
    }
}
