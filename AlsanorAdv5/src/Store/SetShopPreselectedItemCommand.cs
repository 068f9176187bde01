/*
 * Command that passes an item config to the injected shop popup controller as its preselected
 * item, in a single call.
 */
namespace Alsanor.Adv5.Store
{
    using Core;
    using Island;
    using Services;

    public class SetShopPreselectedItemCommand : ICommand
    {
        private readonly IsoItemConfig config;

        public SetShopPreselectedItemCommand(IsoItemConfig config)
        {
            this.config = config;
        }

        [Inject]
        public ShopPopupController ShopPopupController { private get; set; }

        public void Execute()
        {
            this.ShopPopupController.SetPreselectedItem(this.config);
        }
    }
}
