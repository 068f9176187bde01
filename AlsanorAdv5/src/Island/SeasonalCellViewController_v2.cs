/*
 * Fills one cell of the seasonal collection list from a collection item config. Update checks
 * whether the item has already been collected this season and whether it is under construction. It
 * then sets the name, shop image and point text, and shows exactly one of three elements: the
 * collected label, the in-construction label or the show button. The button opens the shop at that
 * item and closes the seasonal popup. Listeners are cleared at the start of each Update so that
 * repeated calls on the same cell don't stack click handlers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using static Alsanor.Adv5.Services.SeasonalConfig;
using DateTime = System.DateTime;
using SeasonalPopupController_v2 = Alsanor.Adv5.Island.SeasonalPopupController;

namespace Alsanor.Adv5.Island
{
	public class SeasonalCellViewController_v2 : CellViewController<
		SeasonalConfig.CollectionItemConfig, 
		SeasonalCellView_v2>
	{
		[Inject] public LocalisationService LocalisationService { private get; set; }
		[Inject] public SeasonalStateService SeasonalStateService { private get; set; }
		[Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
		[Inject] public IsoItemSpriteRegistry IsoItemSpriteRegistry { private get; set; }
		[Inject] public IsoItemStateService IsoItemStateService { private get; set; }
		[Inject] public SeasonalPopupController_v2 SeasonalSetPopupController { private get; set; }
		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public IScheduler Scheduler { private get; set; }
		[Inject] public ClientConfigService ClientConfigService { private get; set; }

		public override void Update(CollectionItemConfig config, int index)
		{
			Clear();

			SetMostReadyConstructedIsoItemState(config);
			var isDiscovered = SeasonalStateService.CurrentSeason.Value.CollectedIsoItems.Contains(config.IsoItemId);
			var isUnderConstruction = IsoItemStateService.IsUnderConstruction(config.IsoItemId);

			View.Name.text = LocalisationService.GetIsoItemName(config.IsoItemId);
			var isoItemConfig = IsoItemConfigService.GetConfig(config.IsoItemId);

			if (isoItemConfig.HasValue)
			{
				View.Image.sprite = IsoItemSpriteRegistry.GetShopImage(isoItemConfig.Value);
				View.Image.rectTransform.localScale = View.Image.IsoItemImageScale(ClientConfigService.AssetResolution, 1f);
			}
			// Custom format: positive values get a plus sign (5 gives "+5"), negatives show as
			// "-5", and zero prints "0".
			View.PointsText.text = config.CurrencyAmount.ToString("+#;-#;0");
			View.PointsText.color = SeasonalStateService.CurrentSeason.Value.Config.ProgressColorExpectedAsHex.ToColor();
			View.OwnedText.text = LocalisationService.GetText("popup.seasonal_event.collected");
			View.OwnedText.gameObject.SetActive(isDiscovered);

			View.ConstructionText.text = LocalisationService.GetText("popup.seasonal_event.in_construction");
			View.ConstructionText.gameObject.SetActive(!isDiscovered && isUnderConstruction);

			// Re-enabled on every Update because OnDisable turns the button off.
			View.Button.interactable = true;
			View.ButtonImage.gameObject.SetActive(!isDiscovered && !isUnderConstruction);

			View.ButtonText.text = LocalisationService.GetText("popup.seasonal_event.show");
			View.ButtonText.gameObject.SetActive(!isDiscovered && !isUnderConstruction);

			View.Button.onClick.AddListener(() => OpenShop(config.IsoItemId));
		}

		public override void OnDisable()
		{
			View.Button.interactable = false;
		}

		/// <summary>
		/// Walks every placed item with this config id and keeps the smallest upgrade-progress
		/// TimeSpan. It starts from TimeSpan.MaxValue so that any item replaces it, and with no
		/// matching items the value stays at MaxValue.
		/// </summary>
		private void SetMostReadyConstructedIsoItemState(CollectionItemConfig isoItemConfig)
		{
			var isoitems = IsoItemStateService.CurrentIsoItems
				.FindWithConfigId(isoItemConfig.IsoItemId);

			var mostCompleted = TimeSpan.MaxValue;

			foreach (var isoItemState in isoitems)
			{
				var isoItemCompletion = isoItemState.GetCurrentUpgradeProgressAsTimeSpan(Scheduler.UtcNow);

				if (isoItemCompletion < mostCompleted)
				{
					mostCompleted = isoItemCompletion;
				}
			}
		}

		/// <summary>
		/// Opens the shop anchored at the cell's button and focused on the given item, then closes
		/// the seasonal popup with a null argument.
		/// </summary>
		private void OpenShop(string isoItemId)
		{
			InjectionService.Inject<OpenShopCommand>(new OpenShopCommand(View.Button.GetComponent<RectTransform>(), isoItemId)).Execute();

			SeasonalSetPopupController.Close(null);
		}

		private void Clear()
		{
			View.Button.onClick.RemoveAllListeners();
		}
	}
}
