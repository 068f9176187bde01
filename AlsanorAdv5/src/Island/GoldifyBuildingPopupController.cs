using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// A building at its top shown level (CanBeGoldified) upgrades once more into its gold
    /// version: the popup lists the materials and the cost of that last level; the goldify button
    /// takes the materials and starts the upgrade, which pays the cost and runs its timer.
    /// </summary>
    public class GoldifyBuildingPopupController : PopupSceneController<GoldifyBuildingPopupController, GoldifyBuildingPopupRoot>
    {
        [Inject] public MaterialStateService MaterialStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        private readonly List<MaterialRequirementCard> cards = new List<MaterialRequirementCard>();
        private IsoItemState isoItem;

        public IEnumerator Init(IsoItemState isoItem, RectTransform origin = null)
        {
            this.isoItem = isoItem;
            AddListeners(SceneRoot.CloseButton);
            AddListeners(SceneRoot.BlockingBackground);
            SceneRoot.GoldifyButton.onClick.AddListener(OnGoldify);
            UpdateView();
            return Display(origin);
        }

        public bool CanGoldify
        {
            get
            {
                var level = isoItem.CurrentLevelConfig();
                return isoItem.CanBeGoldified() && !isoItem.HasReachedMaxLevel() && !isoItem.IsUpgradeInProgress
                    && MaterialStateService.HasEnough(level.RequiredMaterials) && CurrencyStateService.CanBuy(level.Upgrade.Cost);
            }
        }

        /// <summary>
        /// Takes the materials and starts the gold upgrade; false (nothing taken) when it can't.
        /// </summary>
        public bool Goldify()
        {
            if (!CanGoldify)
            {
                return false;
            }

            if (!UpgradeMaterials.StartUpgrade(isoItem, InjectionService, GameStateService, MaterialStateService))
            {
                return false;
            }

            OnCloseAction();
            return true;
        }

        protected override void RemoveListeners()
        {
            SceneRoot.GoldifyButton.onClick.RemoveListener(OnGoldify);
            base.RemoveListeners();
        }

        private void UpdateView()
        {
            var level = isoItem.CurrentLevelConfig();
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.goldify_building.title");
            SceneRoot.BuildingTitleText.text = LocalisationService.GetIsoItemName(isoItem.Config.Id);
            SceneRoot.CostText.text = level.Upgrade.Cost.Amount.ToString();
            SceneRoot.RewardAmountText.text = UpgradeMaterials.NextLevelFlowers(isoItem).ToString();
            SceneRoot.GoldifyButtonText.text = LocalisationService.GetText("popup.goldify_building.button");

            UpgradeMaterials.ShowCards(cards, isoItem, SceneRoot.MaterialRequirementCardPrefab, SceneRoot.MaterialsContainer, MaterialStateService);
            SceneRoot.GoldifyButton.interactable = CanGoldify;
        }

        private void OnGoldify()
        {
            Goldify();
        }
    }
}
