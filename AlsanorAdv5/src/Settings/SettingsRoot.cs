/*
 * Scene references for the settings popup: a close button, a blocking background, the basic,
 * social, advanced and debug panels, and the headline and close button texts.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Settings
{
    public class SettingsRoot : PopupSceneRoot<SettingsRoot, SettingsController>
    {
        public Button CloseButton;
        public PointerListener BlockingBackground;
        
        public SettingsBasicRoot BasicPanel;
        public SettingsSocialRoot SocialPanel;
        public SettingsAdvancedRoot AdvancedPanel;

        public SettingsDebugRoot DebugPanel;

        public TextMeshProUGUI HeadlineTxt;
        
        public TextMeshProUGUI CloseButtonText;

        /// <summary>
        /// Each tab has two title texts, one for its on state and one for its off state, for the
        /// basic, social and advanced tabs.
        /// </summary>
        public TextMeshProUGUI BasicTabTitleOn;
        public TextMeshProUGUI SocialTabTitleOn;
        public TextMeshProUGUI AdvancedTabTitleOn;
        
        public TextMeshProUGUI BasicTabTitleOff;
        public TextMeshProUGUI SocialTabTitleOff;
        public TextMeshProUGUI AdvancedTabTitleOff;
        
        public List<Toggle> Tabs;   
    }
}
