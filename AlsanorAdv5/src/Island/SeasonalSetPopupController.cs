/*
 * Drives a two-screen popup from the current season's state, which Init reads once. Init fills the
 * titles, hides the list, sets the counter and hides the HUD before the popup is displayed.
 * UnfoldSeasonalSet then builds the cells by cloning a template. The tutorial accessors return the
 * first cell's parts and fall back to the template until the list is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The seasonal sets popup: it opens on the notification screen (the season's title and the
    /// flowers it is worth); its show button unfolds the main screen, one cell per collection item
    /// with the seasonal currency it brings, the currency still needed and the time left. Closing
    /// shows the HUD group chosen with ShowHudWhenClosing (the island's by default).
    /// </summary>
    public class SeasonalSetPopupController : PopupSceneController<SeasonalSetPopupController, SeasonalSetPopupRoot>
    {
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        /// <summary>
        /// Cells cloned by UnfoldSeasonalSet, in config order; the first one is the tutorial's
        /// target. The guard in UnfoldSeasonalSet keeps them from being built twice.
        /// </summary>
        private readonly List<SeasonalCellView> cells = new List<SeasonalCellView>();
        /// <summary>
        /// Defaults to the island HUD; ShowHudWhenClosing changes it, and it must do so before the
        /// popup closes.
        /// </summary>
        private HudGroupType hudGroupTypeWhenClosing = HudGroupType.Island;
        /// <summary>
        /// Set in Init and read by every other method, so those methods must run after Init.
        /// </summary>
        private SeasonalState seasonalState;

        public bool ShowsMainScreen { get; private set; }

        public IEnumerator Init(RectTransform origin = null)
        {
            seasonalState = SeasonalStateService.CurrentSeason.Value;
            ShowsMainScreen = false;
            // The title key is built from the season's Id, and the same text fills both the
            // notification screen's title and the main screen's title.
            var title = LocalisationService.GetText("seasonal." + seasonalState.Id + ".title");
            SceneRoot.Title.text = title;
            SceneRoot.SeasonTitle.text = title;
            SceneRoot.Subtitle.text = LocalisationService.GetText("seasonal." + seasonalState.Id + ".subtitle");
            SceneRoot.SeasonSubtitle.text = SceneRoot.Subtitle.text;
            SceneRoot.ShowButtonText.text = LocalisationService.GetText("popup.seasonal_set.show");
            SceneRoot.ScrollList.gameObject.SetActive(false);
            UpdateCounter();
            // The HUD stays hidden while the popup is open, and OnCloseAction shows the chosen
            // group again.
            HudController.Hide(false);

            AddListeners(SceneRoot.CloseButton);
            SceneRoot.ShowButton.onClick.AddListener(UnfoldSeasonalSet);
            return Display(origin);
        }

        public void ShowHudWhenClosing(HudGroupType hudGroupType)
        {
            hudGroupTypeWhenClosing = hudGroupType;
        }

        /// <summary>
        /// Leaves the notification screen for the main screen with the set's cells.
        /// </summary>
        public void UnfoldSeasonalSet()
        {
            // Guards against a second press, or a tutorial call, creating a duplicate set of
            // cells.
            if (ShowsMainScreen)
            {
                return;
            }

            ShowsMainScreen = true;
            SceneRoot.ShowButton.gameObject.SetActive(false);
            SceneRoot.ScrollList.gameObject.SetActive(true);
            // The template stays in the list content but inactive, so each clone is activated
            // explicitly.
            SceneRoot.ListContentTemplate.gameObject.SetActive(false);
            foreach (var item in seasonalState.Config.CollectionItems)
            {
                var cell = Object.Instantiate(SceneRoot.ListContentTemplate, SceneRoot.ScrollList.content);
                cell.gameObject.SetActive(true);
                cell.Name.text = LocalisationService.GetIsoItemName(item.IsoItemId);
                // A plain amount here, unlike the signed format that SeasonalCellViewController
                // uses.
                cell.PointsText.text = item.CurrencyAmount.ToString();
                // Only the collected mark is set on these cells; their construction state is not
                // shown.
                cell.OwnedText.gameObject.SetActive(seasonalState.CollectedIsoItems.Contains(item.IsoItemId));
                cells.Add(cell);
            }
        }

        public void Close()
        {
            // Reuses OnCloseAction, so closing from code also restores the chosen HUD group.
            OnCloseAction();
        }

        protected override void OnCloseAction()
        {
            // The HUD group is restored before the base close runs.
            HudController.Display(hudGroupTypeWhenClosing);
            base.OnCloseAction();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.ShowButton.onClick.RemoveListener(UnfoldSeasonalSet);
            base.RemoveListeners();
        }

        public RectTransform GetTutorialItemToken()
        {
            return (RectTransform) FirstCell().PointsText.transform;
        }

        public RectTransform GetTokenRequirements()
        {
            return SceneRoot.CounterContainer;
        }

        public RectTransform GetPrize()
        {
            return (RectTransform) SceneRoot.CenterPieceImage.transform;
        }

        public Image GetTutorialCardButtonImage()
        {
            return FirstCell().ButtonImage;
        }

        public RectTransform GetTutorialItemCard()
        {
            return (RectTransform) FirstCell().transform;
        }

        private SeasonalCellView FirstCell()
        {
            // No cell exists before the set is unfolded, so the inactive template stands in as the
            // tutorial target.
            return cells.Count > 0 ? cells[0] : SceneRoot.ListContentTemplate;
        }

        private void UpdateCounter()
        {
            // Clamped at zero so that collecting more than needed still counts as complete. For
            // example, needing 100 with 120 collected gives 0, which hides the counter and shows
            // CollectionComplete; with 40 collected it shows 60.
            var needed = Mathf.Max(0, seasonalState.Config.CurrencyNeeded - seasonalState.CollectedCurrency);
            SceneRoot.CounterTxt.text = needed.ToString();
            SceneRoot.CounterContainer.gameObject.SetActive(needed > 0);
            SceneRoot.CollectionComplete.gameObject.SetActive(needed == 0);
            // The time left is computed only when this runs, which is in Init, so it does not tick
            // while the popup stays open.
            SceneRoot.TitleTimeLeft.text = LocalisationService.GetShortLocalizedTimeSpan(seasonalState.Config.GetTimeTillEnd(Scheduler.UtcNow));
        }
    }
}
