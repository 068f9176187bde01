using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Shows that an item can't be selected now: its view shakes and the refusal sounds.
    /// </summary>
    public class ShowUnselectableCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public AudioService AudioService { private get; set; }

        public ShowUnselectableCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.ShowUnselectable();
            }
            AudioService.PlaySFX(AudioId.iso_item_select);
        }
    }
}
