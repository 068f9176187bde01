using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The placement menu of an item bought in the shop: the confirm button is on only where the
    /// item fits at its temporary position; confirm places (and pays) it, cancel drops it. The back
    /// button cancels only while the listeners are on. A subclass changes what confirm does.
    /// </summary>
    public class ContextMenuPlacementViewController : IContextMenuStateController, IDisposable
    {
        protected readonly ContextMenuPlacementView view;
        protected IsoItemState isoItem;
        private bool isBackButtonActive;

        [Inject] public GridMap GridMap { protected get; set; }
        [Inject] public InjectionService InjectionService { protected get; set; }
        [Inject] public LocalisationService LocalisationService { protected get; set; }

        public ContextMenuPlacementViewController(ContextMenuPlacementView view)
        {
            this.view = view;
        }

        public void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            view.gameObject.SetActive(true);
            view.CancelButton.gameObject.SetActive(true);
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
            view.ConfirmButton.interactable = GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
        }

        public void OnBackButton()
        {
            if (isBackButtonActive)
            {
                OnCancel();
            }
        }

        public void Dispose()
        {
            RemoveListeners();
        }

        /// <summary>
        /// Listeners come off first so a second tap can't confirm twice; a dismissed out-of-coins
        /// popup puts them back.
        /// </summary>
        protected virtual void OnConfirm()
        {
            RemoveListeners();
            InjectionService.Inject(new ConfirmPlacementModeCommand(AddListeners)).Execute();
        }

        protected virtual void OnCancel()
        {
            RemoveListeners();
            InjectionService.Inject(new CancelPlacementModeCommand()).Execute();
        }

        protected void AddListeners()
        {
            view.ConfirmButton.onClick.AddListener(OnConfirm);
            view.CancelButton.onClick.AddListener(OnCancel);
            isBackButtonActive = true;
        }

        protected void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }
    }
}
