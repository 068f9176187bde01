/*
 * Offers an upgrade or construction action on an item, outside three early tutorial steps. The
 * item must be below max level, have no upgrade running, and either need initial construction or
 * have enough materials for its current level. Display picks which of two buttons to show. Both
 * run one handler, which deselects, hides the island UI, and opens a goldify or upgrade popup
 * anchored to the tooltip's rect transform.
 */
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Island
{
	public class UpgradeAvailableTooltipController : TooltipViewController
	{
		[Inject]
		public PopupLoader PopupLoader { private get; set; }

		[Inject]
		public MaterialStateService MaterialStateService { get; set; }

		[Inject]
		public InjectionService InjectionService { get; set; }

		[Inject]
		public TutorialStateService TutorialStateService { get; set; }

		public override bool DoesRespond() {
			string currentStep = TutorialStateService.GetCurrentStep();
			// Any of these three tutorial steps suppresses the tooltip entirely.
			bool isFirstBuildingStep = currentStep == FunnelConstants.PlaceChairsOnIslandStep
				|| currentStep == FunnelConstants.FinishChairsOnIslandStep
				|| currentStep == FunnelConstants.StartStep;

			// An item needing initial construction qualifies even without enough materials.
			return !isFirstBuildingStep
				&& !isoItem.HasReachedMaxLevel()
				&& !isoItem.IsUpgradeInProgress
				&& (isoItem.NeedsInitialConstruction() || MaterialStateService.HasEnough(isoItem.CurrentLevelConfig().RequiredMaterials));
		}

		protected override void Display(IslandTooltipView view) {
			var upgradeAvailableTooltipView = view as UpgradeAvailableTooltipView;
			AddListeners(upgradeAvailableTooltipView);

			// Only the short-of-materials construction case gets the finish-construction button;
			// an item needing construction but holding enough materials shows the all-materials
			// button.
			if (isoItem.NeedsInitialConstruction() && !MaterialStateService.HasEnough(isoItem.CurrentLevelConfig().RequiredMaterials)) {
				ShowFinishConstruction(upgradeAvailableTooltipView);
			} else {
				ShowAllMaterialsAvailable(upgradeAvailableTooltipView);
			}

			view.gameObject.SetActive(true);
		}

		private void AddListeners(UpgradeAvailableTooltipView view) {
			view.AllMaterialsAvailableButton.onClick.RemoveAllListeners();
			view.FinishConstructionButton.onClick.RemoveAllListeners();
			// Both buttons share one handler, and each lambda captures the view so the popup can
			// anchor to it.
			view.AllMaterialsAvailableButton.onClick.AddListener(() => OnUpgradeButton(view));
			view.FinishConstructionButton.onClick.AddListener(() => OnUpgradeButton(view));
		}

		public override Alignment GetAlignment() {
			return Alignment.Top;
		}

		private void ShowAllMaterialsAvailable(UpgradeAvailableTooltipView view) {
			view.AllMaterialsAvailableButton.gameObject.SetActive(true);
			view.FinishConstructionButton.gameObject.SetActive(false);
		}

		private void ShowFinishConstruction(UpgradeAvailableTooltipView view) {
			view.AllMaterialsAvailableButton.gameObject.SetActive(false);
			view.FinishConstructionButton.gameObject.SetActive(true);
		}

		private void OnUpgradeButton(UpgradeAvailableTooltipView view) {
			InjectionService.Inject(new DeselectionCommand()).Execute();
			InjectionService.Inject(new HideIslandUICommand()).Execute();
			// When the item can be goldified, the goldify popup opens instead of the upgrade
			// popup.
			if (isoItem.CanBeGoldified()) {
				PopupLoader.Load<GoldifyBuildingPopupRoot, GoldifyBuildingPopupController>(true, controller => controller.Init(isoItem, view.GetComponent<RectTransform>())).StartAndCatch();
			} else {
				PopupLoader.Load<UpgradeBuildingPopupRoot, UpgradeBuildingPopupController>(true, controller => controller.Init(isoItem, view.GetComponent<RectTransform>())).StartAndCatch();
			}
		}

		public override Vector2 Offset(){
			return Vector2.zero;
		}
	}
}
