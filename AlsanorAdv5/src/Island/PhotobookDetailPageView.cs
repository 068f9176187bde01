/*
 * Holds Inspector-assigned references to a photobook detail page's elements, grouped by header
 * into default, character, requirements and rewards sections. It declares no methods and only
 * exposes these references.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class PhotobookDetailPageView : MonoBehaviour
    {
        [Header("Default")]
        public Canvas Canvas;
        public GameObject RightBackgroundContainer;
        public Button IndexPageButton;
        public Button CloseButton;
    
        [Header("Character")]
        public CharacterPanelView CharacterPanelView;
        public GameObject CharacterStory;
        public TextMeshProUGUI CharacterName;
        public TextMeshProUGUI PhotoName;
        public TextMeshProUGUI CharacterStoryText;
    
        [Header("Requirements")]
        public PhotobookRequirementsView PhotobookRequirementsView;
        public Image StarboxImage;
        public Image RequirementProgress;
        public TextMeshProUGUI OpenStarboxLabel;
        public Button OpenStarboxButton;
        public Image LoadingProgress;
    
        [Header("Rewards")]
        public GameObject RewardContainer;
        public TextMeshProUGUI RewardsText;
        public ColorFxImage RewardsIcon;
        public Image RewardRays;
    }
}
