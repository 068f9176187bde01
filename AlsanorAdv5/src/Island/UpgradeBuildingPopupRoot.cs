/*
 * Holds the inspector-assigned scene references for the building upgrade popup and has no logic of
 * its own, so its paired controller type reads and drives these fields. Its references cover the
 * title and requirement texts, the card prefab and container for material requirements, the
 * blueprint image with a preloader, the reward texts, the close and construction controls, and an
 * enabled and a disabled version of the instant upgrade button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class UpgradeBuildingPopupRoot : PopupSceneRoot<UpgradeBuildingPopupRoot, UpgradeBuildingPopupController>
    {
        /// <summary>
        /// Prefab for the cards placed under MaterialsContainer.
        /// </summary>
        public MaterialRequirementCard MaterialRequirementCardPrefab;

        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BuildingTitleText;

        public TextMeshProUGUI RequirementsTitleText;
        public Transform MaterialsContainer;
        public TextMeshProUGUI RequirementsSubtitleText;

        public TextMeshProUGUI BlueprintTitleText;
        public Image BuildingImage;
        /// <summary>
        /// Separate from BuildingImage, so an animated image can be shown alongside or in place of
        /// the static one.
        /// </summary>
        public Image BuildingAnimationImage;
        public GameObject Preloader;
        /// <summary>
        /// Image used as a progress indicator while Preloader is active.
        /// </summary>
        public Image PreloaderProgress;
        public TextMeshProUGUI RewardText;
        public TextMeshProUGUI RewardAmountText;

        public Button CloseButton;
        /// <summary>
        /// Listens for pointer input on the background behind the popup.
        /// </summary>
        public PointerListener BlockingBackground;

        public Animator Animator;
        public AnimationEventDispatcher EventDispatcher;

        /// <summary>
        /// Enabled and disabled containers are separate objects, so both states have their own
        /// prepared layout.
        /// </summary>
        [Header("All materials gathered")]
        public Transform StartConstructionEnabledContainer;
        public Image StartConstructionEnabledImage;
        public Transform StartConstructionDisabledContainer;
        public Button StartConstructionButton;
        /// <summary>
        /// Arrays let one label value be written to several text components at once.
        /// </summary>
        public TextMeshProUGUI[] StartConstructionButtonTexts;

        public TextMeshProUGUI[] ConstructionTimeButtonTexts;

        public Button InstantUpgradeButton;
        public TextMeshProUGUI InstantUpgradeButtonText;
        public TextMeshProUGUI InstantUpgradeButtonPriceText;

        /// <summary>
        /// Disabled counterpart of InstantUpgradeButton, with its own text and price labels.
        /// </summary>
        public RectTransform InstantUpgradeButtonDisabled;
        public TextMeshProUGUI InstantUpgradeButtonTextDisabled;
        public TextMeshProUGUI InstantUpgradeButtonPriceTextDisabled;
    }
}
