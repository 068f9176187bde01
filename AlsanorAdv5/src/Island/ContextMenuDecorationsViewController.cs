using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of a selected decoration: its name and flowers; storage stores it (while the
    /// storage is enabled), sell asks in its popup whether to sell it (where it can be sold), close
    /// deselects it. The buttons answer only while the menu is shown.
    /// </summary>
    public class ContextMenuDecorationsViewController : ContextMenuViewController<ContextMenuDecorationsView>
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }

        public ContextMenuDecorationsViewController(ContextMenuDecorationsView view) : base(view, view.TitleText)
        {
        }

        public override void Update()
        {
            view.FlowersText.text = FlowersText();
            view.StorageButton.gameObject.SetActive(StorageStateService.IsStorageEnabled() && isoItem.IsStorable());
            view.SellButton.gameObject.SetActive(isoItem.Config.Behaviour.CanBeSold);
        }

        protected override void AddButtonListeners()
        {
            view.CloseButton.onClick.AddListener(OnCancel);
            view.StorageButton.onClick.AddListener(OnStore);
            view.SellButton.onClick.AddListener(OnSell);
        }

        /// <summary>
        /// Storing deselects the item itself.
        /// </summary>
        private void OnStore()
        {
            RemoveListeners();
            InjectionService.Inject(new StoreAndAnimateIsoItemCommand(isoItem)).Execute();
        }

        private void OnSell()
        {
            var origin = (RectTransform) view.SellButton.transform;
            Deselect();
            PopupLoader.Load<SellIsoItemPopupRoot, SellIsoItemPopupController>(true, controller => controller.Init(isoItem, origin)).StartAndCatch();
        }
    }
}
