using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Store
{
    /// <summary>
    /// Opens the store on the tab of a category, from the HUD's add buttons (coins or diamonds) or
    /// from the star box popup. Like every popup it opens only on an empty popup stack or on top of
    /// one of its sources.
    /// </summary>
    public class OpenStorePopupCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        private readonly StoreCategory category;
        private readonly StorePopupSource source;

        public OpenStorePopupCommand(StoreCategory category, StorePopupSource source)
        {
            this.category = category;
            this.source = source;
        }

        public void Execute()
        {
            PopupLoader.Load<StorePopupRoot, StorePopupController>(controller => controller.Init(category, source))
                .StartAndCatch();
        }
    }
}
