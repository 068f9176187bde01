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
    public class ContextMenuBuildingsViewController : ContextMenuViewController<ContextMenuBuildingsView>
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }

        public ContextMenuBuildingsViewController(ContextMenuBuildingsView view) : base(view, view.TitleText)
        {
        }

        public override void Update()
        {
            view.LevelText.text = LevelText();
            view.FlowersText.text = FlowersText();
            view.UpgradeButton.gameObject.SetActive(!isoItem.HasReachedMaxLevel());
            view.CollectCoinsButton.gameObject.SetActive(isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow));
        }

        protected override void AddButtonListeners()
        {
            view.CloseButton.onClick.AddListener(OnCancel);
            view.UpgradeButton.onClick.AddListener(OnUpgrade);
            view.CollectCoinsButton.onClick.AddListener(OnCollectCoins);
        }

        private void OnUpgrade()
        {
            var origin = (RectTransform) view.UpgradeButton.transform;
            Deselect();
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
