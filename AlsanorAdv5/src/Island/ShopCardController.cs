using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Base controller of a shop card: keeps the card's item config and draws the item's image
    /// into the card. Subclasses fill the texts and buttons for their kind of card in Update.
    /// </summary>
    public abstract class ShopCardController : CellViewController<IsoItemConfig, ShopCard>
    {
        [Inject]
        public InjectionService InjectionService { protected get; set; }

        [Inject]
        public StorageStateService StorageStateService { protected get; set; }

        protected IsoItemConfig config;

        private IsoItemUIController isoItemUIController;

        /// <summary>
        /// The config the card shows; null before its first Update.
        /// </summary>
        public IsoItemConfig Config
        {
            get { return config; }
        }

        /// <summary>
        /// Drops the image of the item the reused card showed before.
        /// </summary>
        protected void CleanUp()
        {
            isoItemUIController.SafeDispose();
            isoItemUIController = null;
        }

        protected void InitImage()
        {
            InitImage(config);
        }

        /// <summary>
        /// Loads the item's image into the card; OnImageLoaded runs once it is shown. A card
        /// whose item view is not wired shows no image.
        /// </summary>
        protected void InitImage(IsoItemConfig itemConfig)
        {
            CleanUp();
            if (View.IsoItemUiView == null || View.IsoItemUiView.IsoItemUIConnectableView == null)
            {
                return;
            }

            isoItemUIController = InjectionService.Inject(new IsoItemUIController(View.IsoItemUiView));
            isoItemUIController.OnImageLoadedAction = OnImageLoaded;
            isoItemUIController.Init(itemConfig);
        }

        /// <summary>
        /// Tints the image as final art.
        /// </summary>
        protected virtual void OnImageLoaded()
        {
            foreach (var image in View.AssetNotFinalImages)
            {
                if (image != null)
                {
                    image.color = View.AssetFinalColor;
                }
            }
        }

        public override void Dispose()
        {
            CleanUp();
            base.Dispose();
        }
    }
}
