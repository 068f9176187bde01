/*
 * Scene references for the social settings tab, read by SettingsSocialController: the connect and
 * edit profile buttons, the names toggle, their texts, the Facebook name text and the avatar view.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.PlayerProfiles;

namespace Alsanor.Adv5.Settings
{
    public class SettingsSocialRoot : MonoBehaviour
    {
        [UsedImplicitly]
        public GameObject FacebookButtonContainer;
        
        public Button ConnectButton;
        public Button EditProfileButton;
        public Toggle PlayerNamesVisibilityToggle;

        public TextMeshProUGUI ConnectButtonText;
        public TextMeshProUGUI ShowPlayerNamesText;
        public TextMeshProUGUI FBNameText;
        public TextMeshProUGUI EditProfileButtonText;

        public PlayerProfileAvatarView PlayerProfileAvatarView;
    }
}
