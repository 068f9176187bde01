using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of an item being moved: confirm keeps it where it was moved (only where it fits),
    /// store puts it into the storage (while the storage is enabled), cancel drops the move. The
    /// back button cancels only while the listeners are on.
    /// </summary>
    public class ContextMenuMovementViewController : ContextMenuViewController<ContextMenuMovementView>
    {
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }

        public ContextMenuMovementViewController(ContextMenuMovementView view) : base(view, view.TitleText)
        {
        }

        public override void Update()
        {
            view.ConfirmButton.interactable = GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
            view.StoreButton.gameObject.SetActive(StorageStateService.IsStorageEnabled() && isoItem.IsStorable());
        }

        protected override void AddButtonListeners()
        {
            view.ConfirmButton.onClick.AddListener(OnConfirm);
            view.StoreButton.onClick.AddListener(OnStore);
            view.CancelButton.onClick.AddListener(OnCancel);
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

        protected override void OnCancel()
        {
            RemoveListeners();
            InjectionService.Inject(new ExitMovementModeCommand(false)).Execute();
        }
    }
}
