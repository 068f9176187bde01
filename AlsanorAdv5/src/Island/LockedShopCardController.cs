/*
 * Fills a locked shop card. Update first clears the card, then sets the localised name, the locked
 * label and the remaining-star text, and then calls InitImage. Once the image has loaded, it is
 * faded.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class LockedShopCardController : ShopCardController
    {
        [Inject]
        public LocalisationService LocalisationService { get; set; }
        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        private LockedShopCard view
        {
            get { return View as LockedShopCard; }
        }

        public override void Update(IsoItemConfig config, int index)
        {
            CleanUp();

            InitText(config);
            InitImage(config);
        }

        private void InitText(IsoItemConfig config)
        {
            view.ItemName.text = LocalisationService.GetIsoItemName(config.Id);
            view.LockedText.text = LocalisationService.GetText("popup.shop.locked_button");

            // Stars still needed are clamped at zero, so 10 required with 12 owned shows 0, not
            // -2.
            view.StarsText.text = LocalisationService.GetText("popup.shop.stars_needed", "icon_stars", Core.TextMeshProConstants.Stars.ToFormattedString(), "amount", Math.Max(0, config.Unlock.Stars - SceneStateService.TotalStars));
        }

        protected override void OnImageLoaded()
        {
            base.OnImageLoaded();
            // Runs after the base handler and passes the view's ImageTransparancy to Alpha on the
            // item image.
            view.ItemImage.Alpha(view.ImageTransparancy);
        }
    }
}
