using System;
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
    public class ContextMenuDecorationsViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuDecorationsView view;
        private IsoItemState isoItem;
        private bool isBackButtonActive;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }

        public ContextMenuDecorationsViewController(ContextMenuDecorationsView view)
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
            view.FlowersText.text = LocalisationService.GetText("iso.context.flowers",
                "icon_flowers", TextMeshProConstants.FlowersContext.ToFormattedString(), "amount", isoItem.GetFlowers(true));
            view.StorageButton.gameObject.SetActive(StorageStateService.IsStorageEnabled() && isoItem.IsStorable());
            view.SellButton.gameObject.SetActive(isoItem.Config.Behaviour.CanBeSold);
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
            view.StorageButton.onClick.AddListener(OnStore);
            view.SellButton.onClick.AddListener(OnSell);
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
            RemoveListeners();
            var origin = (RectTransform) view.SellButton.transform;
            InjectionService.Inject(new DeselectionCommand()).Execute();
            PopupLoader.Load<SellIsoItemPopupRoot, SellIsoItemPopupController>(true, controller => controller.Init(isoItem, origin)).StartAndCatch();
        }
    }
}
