using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of a selected building: its name, level and flowers; upgrade opens its upgrade
    /// popup (the goldify popup at its last displayed level) until its last level, collect takes
    /// the coins it has made once there are enough, close deselects it.
    /// </summary>
    public class ContextMenuBuildingsViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuBuildingsView view;
        private IsoItemState isoItem;
        private bool isBackButtonActive;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public ContextMenuBuildingsViewController(ContextMenuBuildingsView view)
        {
            this.view = view;
        }

        public void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            view.gameObject.SetActive(true);
            view.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(isoItem.Id));
            Update();
            AddListeners();
        }

        public void Hide()
        {
            view.gameObject.SetActive(false);
            Dispose();
        }

        public void Update()
        {
            view.LevelText.text = LocalisationService.GetText("iso.context.upgrade_level",
                "icon_level", TextMeshProConstants.LevelContext.ToFormattedString(),
                "currentlevel", isoItem.Level.ToString(),
                "nextlevel", isoItem.Config.MaxDisplayedLevel().ToString());
            view.FlowersText.text = LocalisationService.GetText("iso.context.flowers",
                "icon_flowers", TextMeshProConstants.FlowersContext.ToFormattedString(), "amount", isoItem.GetFlowers(true));
            view.UpgradeButton.gameObject.SetActive(!isoItem.HasReachedMaxLevel());
            view.CollectCoinsButton.gameObject.SetActive(isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow));
        }

        public void OnBackButton()
        {
            if (isBackButtonActive)
            {
                OnClose();
            }
        }

        public void Dispose()
        {
            RemoveListeners();
        }

        private void AddListeners()
        {
            view.CloseButton.onClick.AddListener(OnClose);
            view.UpgradeButton.onClick.AddListener(OnUpgrade);
            view.CollectCoinsButton.onClick.AddListener(OnCollectCoins);
            isBackButtonActive = true;
        }

        private void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }

        private void OnClose()
        {
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
        }

        private void OnUpgrade()
        {
            RemoveListeners();
            var origin = (RectTransform) view.UpgradeButton.transform;
            InjectionService.Inject(new DeselectionCommand()).Execute();
            if (isoItem.CanBeGoldified())
            {
                PopupLoader.Load<GoldifyBuildingPopupRoot, GoldifyBuildingPopupController>(true, controller => controller.Init(isoItem, origin)).StartAndCatch();
            }
            else
            {
                PopupLoader.Load<UpgradeBuildingPopupRoot, UpgradeBuildingPopupController>(true, controller => controller.Init(isoItem, origin)).StartAndCatch();
            }
        }

        private void OnCollectCoins()
        {
            InjectionService.Inject(new CollectGeneratedResourceCommand(isoItem)).Execute();
            Update();
        }
    }
}
