/*
 * Fills a shop card for a building the player already owns. Each Update stores the new config and
 * drops the image the reused card showed before. It then writes the localized item name and the
 * fixed already-built label, and loads the item image.
 */
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Utils;
using NLog;
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Controller for a building already built.
    /// </summary>
    public class BuiltShopCardController : ShopCardController
    {
        [Inject] public LocalisationService LocalisationService { get; set; }

        private BuiltShopCard view
        {
            get { return View as BuiltShopCard; }
        }

        public override void Update(IsoItemConfig data, int index)
        {
            config = data;
            CleanUp();
            InitText();
            InitImage();
        }

        private void InitText()
        {
            view.ItemName.text = LocalisationService.GetIsoItemName(config.Id);
            view.AlreadyBuiltText.text = LocalisationService.GetText("popup.shop.already_built");
        }
    }
}
