using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The blueprint of an item's next level: one card per material the current level requires
    /// (what the player has of what is needed), the construction time and the reward in flowers.
    /// With every material gathered the start button takes them and starts the upgrade, which pays
    /// the level's cost and runs its timer; the instant upgrade has no price in the config, so it
    /// shows its disabled variant.
    /// </summary>
    public class UpgradeBuildingPopupController : PopupSceneController<UpgradeBuildingPopupController, UpgradeBuildingPopupRoot>
    {
        [Inject] public MaterialStateService MaterialStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        private readonly List<MaterialRequirementCard> cards = new List<MaterialRequirementCard>();
        private IsoItemState isoItem;

        public IEnumerator Init(IsoItemState isoItem, RectTransform origin = null)
        {
            this.isoItem = isoItem;
            AddListeners(SceneRoot.CloseButton);
            AddListeners(SceneRoot.BlockingBackground);
            SceneRoot.StartConstructionButton.onClick.AddListener(OnStartConstruction);
            UpdateView();
            return Display(origin);
        }

        public bool HasAllMaterials
        {
            get { return MaterialStateService.HasEnough(isoItem.CurrentLevelConfig().RequiredMaterials); }
        }

        /// <summary>
        /// Takes the materials and starts the upgrade; false (and nothing taken) when a material
        /// is missing or the upgrade can't start (top level, running, or its cost not affordable).
        /// </summary>
        public bool StartConstruction()
        {
            if (!HasAllMaterials || !UpgradeMaterials.StartUpgrade(isoItem, InjectionService, GameStateService, MaterialStateService))
            {
                return false;
            }

            InjectionService.Inject(new TrackBuildingStepCommand(isoItem, 0, false)).Execute();
            OnCloseAction();
            return true;
        }

        protected override void RemoveListeners()
        {
            SceneRoot.StartConstructionButton.onClick.RemoveListener(OnStartConstruction);
            base.RemoveListeners();
        }

        private void UpdateView()
        {
            var name = LocalisationService.GetIsoItemName(isoItem.Config.Id);
            SceneRoot.TitleText.text = LocalisationService.GetText(isoItem.NeedsInitialConstruction() ? "popup.upgrade_building.title_build" : "popup.upgrade_building.title");
            SceneRoot.BuildingTitleText.text = name;
            SceneRoot.RequirementsTitleText.text = LocalisationService.GetText("popup.upgrade_building.requirements");
            SceneRoot.BlueprintTitleText.text = LocalisationService.GetText("popup.upgrade_building.blueprint");
            SceneRoot.RewardText.text = LocalisationService.GetText("popup.upgrade_building.reward");
            SceneRoot.RewardAmountText.text = UpgradeMaterials.NextLevelFlowers(isoItem).ToString();
            SceneRoot.Preloader.SetActive(false);

            UpgradeMaterials.ShowCards(cards, isoItem, SceneRoot.MaterialRequirementCardPrefab, SceneRoot.MaterialsContainer, MaterialStateService);

            var complete = HasAllMaterials;
            SceneRoot.RequirementsSubtitleText.text = LocalisationService.GetText(complete ? "popup.upgrade_building.all_gathered" : "popup.upgrade_building.gather");
            SceneRoot.StartConstructionEnabledContainer.gameObject.SetActive(complete);
            SceneRoot.StartConstructionDisabledContainer.gameObject.SetActive(!complete);
            SceneRoot.StartConstructionButton.interactable = complete;
            var start = LocalisationService.GetText("popup.upgrade_building.start");
            foreach (var text in SceneRoot.StartConstructionButtonTexts)
            {
                text.text = start;
            }
            var time = LocalisationService.GetShortLocalizedTimeSpan(isoItem.GetUpgradeDurationAsTimeSpan());
            foreach (var text in SceneRoot.ConstructionTimeButtonTexts)
            {
                text.text = time;
            }

            SceneRoot.InstantUpgradeButton.gameObject.SetActive(false);
            SceneRoot.InstantUpgradeButtonDisabled.gameObject.SetActive(true);
            SceneRoot.InstantUpgradeButtonTextDisabled.text = LocalisationService.GetText("popup.upgrade_building.instant");
        }

        private void OnStartConstruction()
        {
            StartConstruction();
        }
    }
}
