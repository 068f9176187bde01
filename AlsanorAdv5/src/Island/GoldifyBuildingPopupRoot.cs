using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// View references for the popup that turns a building at its top shown level into its gold
    /// version; behaviour lives in GoldifyBuildingPopupController.
    /// </summary>
    public class GoldifyBuildingPopupRoot : PopupSceneRoot<GoldifyBuildingPopupRoot, GoldifyBuildingPopupController>
    {
        public MaterialRequirementCard MaterialRequirementCardPrefab;
        public Transform MaterialsContainer;

        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BuildingTitleText;
        public TextMeshProUGUI CostText;
        public TextMeshProUGUI RewardAmountText;

        public Button GoldifyButton;
        public TextMeshProUGUI GoldifyButtonText;
        public Button CloseButton;
        public PointerListener BlockingBackground;
    }
}
