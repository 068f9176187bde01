using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of an item being moved: confirm keeps it where it was moved (only where it fits),
    /// store puts it into the storage (while the storage is enabled), cancel drops the move. The
    /// back button cancels only while the listeners are on.
    /// </summary>
    public class ContextMenuMovementViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuMovementView view;
        private IsoItemState isoItem;
        private bool isBackButtonActive;

        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }

        public ContextMenuMovementViewController(ContextMenuMovementView view)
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
            view.ConfirmButton.interactable = GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
            view.StoreButton.gameObject.SetActive(StorageStateService.IsStorageEnabled() && isoItem.IsStorable());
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

        private void AddListeners()
        {
            view.ConfirmButton.onClick.AddListener(OnConfirm);
            view.StoreButton.onClick.AddListener(OnStore);
            view.CancelButton.onClick.AddListener(OnCancel);
            isBackButtonActive = true;
        }

        private void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }

        private void OnConfirm()
        {
            RemoveListeners();
            InjectionService.Inject(new ExitMovementModeCommand(true)).Execute();
        }

        private void OnStore()
        {
            RemoveListeners();
            InjectionService.Inject(new StoreAndAnimateIsoItemCommand(isoItem)).Execute();
        }

        private void OnCancel()
        {
            RemoveListeners();
            InjectionService.Inject(new ExitMovementModeCommand(false)).Execute();
        }
    }
}
