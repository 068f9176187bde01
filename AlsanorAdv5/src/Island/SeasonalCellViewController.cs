/*
 * Fills one cell of the seasonal popup's list from a collection item config. It picks exactly one
 * of three states from the current season and the item states, and it wires the cell's button to
 * open the shop at that item and close the popup.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// One collection item of the season in the seasonal popup: its name, the seasonal currency
    /// it brings, and whether it is collected, being built, or still to get; then its show button
    /// opens the shop at that item and closes the popup.
    /// </summary>
    public class SeasonalCellViewController : CellViewController<SeasonalConfig.CollectionItemConfig, SeasonalCellView>
    {
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public SeasonalPopupController SeasonalPopupController { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// Kept from the last Update so that OnShow opens the shop for the item the cell currently
        /// shows.
        /// </summary>
        private string isoItemId;

        public override void Update(SeasonalConfig.CollectionItemConfig config, int index)
        {
            isoItemId = config.IsoItemId;
            // Update can run again on the same cell, and removing the listener first keeps OnShow
            // from being attached twice and opening the shop twice per click.
            View.Button.onClick.RemoveListener(OnShow);

            var season = SeasonalStateService.CurrentSeason.Value;
            var collected = season.CollectedIsoItems.Contains(config.IsoItemId);
            // The states exclude each other: collected wins, then under construction, and toGet is
            // what remains. So exactly one of the collected text, the construction text or the
            // button shows.
            var underConstruction = !collected && IsoItemStateService.IsUnderConstruction(config.IsoItemId);
            var toGet = !collected && !underConstruction;

            View.Name.text = LocalisationService.GetIsoItemName(config.IsoItemId);
            // This format puts a plus on positive values and prints zero plainly: 15 becomes
            // "+15", -3 becomes "-3" and 0 becomes "0".
            View.PointsText.text = config.CurrencyAmount.ToString("+#;-#;0");
            View.OwnedText.text = LocalisationService.GetText("popup.seasonal_event.collected");
            View.OwnedText.gameObject.SetActive(collected);
            View.ConstructionText.text = LocalisationService.GetText("popup.seasonal_event.in_construction");
            View.ConstructionText.gameObject.SetActive(underConstruction);
            View.ButtonText.text = LocalisationService.GetText("popup.seasonal_event.show");
            View.ButtonText.gameObject.SetActive(toGet);
            View.ButtonImage.gameObject.SetActive(toGet);
            // Only an item still to get can be clicked.
            View.Button.interactable = toGet;
            View.Button.onClick.AddListener(OnShow);
        }

        public override void OnDisable()
        {
            // The button becomes clickable again only through the next Update.
            View.Button.interactable = false;
        }

        private void OnShow()
        {
            InjectionService.Inject(new OpenShopCommand((RectTransform) View.Button.transform, isoItemId)).Execute();
            SeasonalPopupController.Close();
        }
    }
}
