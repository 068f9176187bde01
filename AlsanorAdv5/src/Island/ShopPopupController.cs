using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The shop: a tab per shop category lists the category's items, cheapest unlock first. An
    /// item opened with the shop (or preselected) picks its tab and is the focused card. Buying
    /// an unlocked item the player can pay for closes the shop and starts placing the item at the
    /// middle of the screen; it is paid once the placement is confirmed.
    /// </summary>
    public class ShopPopupController : PopupSceneController<ShopPopupController, ShopPopupRoot>
    {
        /// <summary>
        /// The tabs in the order they show.
        /// </summary>
        private static readonly ShopCategory[] Categories =
        {
            ShopCategory.Building, ShopCategory.Decoration, ShopCategory.Instant, ShopCategory.Seasonal
        };

        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }

        private ShopListController listController;
        private IsoItemConfig preselectedItem;

        public ShopCategory CurrentCategory { get; private set; }

        /// <summary>
        /// The items of the open tab, in the order of their cards.
        /// </summary>
        public List<IsoItemConfig> Items
        {
            get { return listController.Items; }
        }

        /// <summary>
        /// Builds the list and wires the tabs, once per loaded scene.
        /// </summary>
        private void InitOnce()
        {
            if (listController != null)
            {
                return;
            }

            listController = InjectionService.Inject(new ShopListController());
            listController.InitOnce(SceneRoot.ShopList);
            foreach (var category in Categories)
            {
                var selected = category;
                GetTab(category).Button.onClick.AddListener(() => SelectCategory(selected));
            }
        }

        /// <summary>
        /// Opens the shop from origin on the tab of the given item (or of the preselected one),
        /// else on the buildings.
        /// </summary>
        public IEnumerator Init(RectTransform origin, IsoItemConfig config)
        {
            InitOnce();
            if (config != null)
            {
                preselectedItem = config;
            }

            AddListeners(SceneRoot.CloseButton);
            SceneRoot.BlockingBackground.onClick.AddListener(OnBackground);
            UpdateTabs();
            SelectCategory(preselectedItem != null ? preselectedItem.ShopCategory : ShopCategory.Building);
            return Display(origin);
        }

        /// <summary>
        /// The item the shop focuses when it opens next, or at once when it is open.
        /// </summary>
        public void SetPreselectedItem(IsoItemConfig config)
        {
            preselectedItem = config;
            if (config != null && listController != null && SceneRoot.gameObject.activeSelf)
            {
                SelectCategory(config.ShopCategory);
            }
        }

        /// <summary>
        /// Shows the items of the category; the preselected item's card is shown when it is among
        /// them.
        /// </summary>
        public void SelectCategory(ShopCategory category)
        {
            CurrentCategory = category;
            listController.UpdateData(GetItems(category));
            foreach (var tabCategory in Categories)
            {
                // The open tab is the one that cannot be tapped.
                GetTab(tabCategory).Button.interactable = tabCategory != category;
            }

            // The focused card is shown whether or not it is in sight.
            if (listController.CellCount > 0)
            {
                listController.GetOrActivateCellViewController(Mathf.Max(0, FocusedIndex));
            }
        }

        /// <summary>
        /// The card of the preselected item, or the first card.
        /// </summary>
        public ShopCard GetCurrentFocusedShopCardView()
        {
            if (listController.CellCount == 0)
            {
                return null;
            }

            return listController.GetOrActivateCellViewController(Mathf.Max(0, FocusedIndex)).View;
        }

        /// <summary>
        /// The controller of the item's card on the open tab, or null when the tab does not list it.
        /// </summary>
        public ShopCardController GetCard(IsoItemConfig config)
        {
            var index = listController.IndexOf(config);
            return index < 0 ? null : listController.GetOrActivateCellViewController(index);
        }

        /// <summary>
        /// Buys the item: a locked item or one the player cannot pay for is refused (false);
        /// otherwise the shop closes and the item is placed from the grid cell in the middle of
        /// the screen.
        /// </summary>
        public bool Buy(IsoItemConfig config)
        {
            if (!SceneStateService.IsIsoItemUnlocked(config) || !CurrencyStateService.CanBuy(config.Cost))
            {
                return false;
            }

            preselectedItem = null;
            Close();
            var center = Grid.ScreenCenterToGridPosition(IslandIsometryController.SceneRoot.IsoCamera);
            InjectionService.Inject(new EnterPlacementIsoItemCommand(config, center)).Execute();
            return true;
        }

        /// <summary>
        /// The tutorials close the shop after they have entered placement themselves; closing is the same either way.
        /// </summary>
        public void Close(bool enteringPlacement = false)
        {
            OnCloseAction();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.BlockingBackground.onClick.RemoveListener(OnBackground);
            base.RemoveListeners();
        }

        public override void Dispose()
        {
            listController.SafeDispose();
            base.Dispose();
        }

        private int FocusedIndex
        {
            get { return preselectedItem != null ? listController.IndexOf(preselectedItem) : 0; }
        }

        private void OnBackground(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (isCloseButtonActive)
            {
                OnCloseAction();
            }
        }

        /// <summary>
        /// The seasonal tab only shows while a season runs.
        /// </summary>
        private void UpdateTabs()
        {
            SceneRoot.SeasonalTab.gameObject.SetActive(SeasonalStateService.CurrentSeason.HasValue && !SeasonalStateService.HasEnded());
        }

        private List<IsoItemConfig> GetItems(ShopCategory category)
        {
            return IsoItemConfigService.GetConfigsByShopCategory(category)
                .Where(config => category != ShopCategory.Seasonal || SeasonalStateService.IsFromCurrentActiveSeason(config.Id))
                .OrderBy(config => config.Unlock.Stars)
                .ThenBy(config => config.Id, System.StringComparer.Ordinal)
                .ToList();
        }

        private ShopTabView GetTab(ShopCategory category)
        {
            switch (category)
            {
                case ShopCategory.Decoration:
                    return SceneRoot.DecorationTab;
                case ShopCategory.Instant:
                    return SceneRoot.InstantTab;
                case ShopCategory.Seasonal:
                    return SceneRoot.SeasonalTab;
                default:
                    return SceneRoot.BuildingTab;
            }
        }
    }
}
