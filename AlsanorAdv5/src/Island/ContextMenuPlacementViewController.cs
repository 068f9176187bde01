using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The placement menu of an item bought in the shop: the confirm button is on only where the
    /// item fits at its temporary position; confirm places (and pays) it, cancel drops it. The back
    /// button cancels only while the listeners are on. A subclass changes what confirm does.
    /// </summary>
    public class ContextMenuPlacementViewController : ContextMenuViewController<ContextMenuPlacementView>
    {
        [Inject] public GridMap GridMap { protected get; set; }

        public ContextMenuPlacementViewController(ContextMenuPlacementView view) : base(view, view.TitleText)
        {
        }

        public override void Display(IsoItemState isoItem)
        {
            view.CancelButton.gameObject.SetActive(true);
            base.Display(isoItem);
        }

        public override void Update()
        {
            view.ConfirmButton.interactable = GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
        }

        protected override void AddButtonListeners()
        {
            view.ConfirmButton.onClick.AddListener(OnConfirm);
            view.CancelButton.onClick.AddListener(OnCancel);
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

        protected override void OnCancel()
        {
            RemoveListeners();
            InjectionService.Inject(new CancelPlacementModeCommand()).Execute();
        }
    }
}
