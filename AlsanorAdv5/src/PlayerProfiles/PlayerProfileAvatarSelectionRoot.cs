/*
 * Holds the inspector references for the avatar selection screen.
 * PlayerProfileAvatarSelectionRootController is bound through the generic base and reads the
 * prefab, buttons, texts, toggle and scroll rect from here.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class PlayerProfileAvatarSelectionRoot : SceneRoot<PlayerProfileAvatarSelectionRoot, PlayerProfileAvatarSelectionRootController> 
    {
        public PlayerProfileAvatarSelectionView SelectionViewPrefab;
        
        public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI ToggleText;
        public TextMeshProUGUI ConfirmButtonText;
        public Button ConfirmButton;
        public Toggle FacebookToggle;
        public RectTransform ToggleContainer;
        public ScrollRect ScrollRect;
	}
}
