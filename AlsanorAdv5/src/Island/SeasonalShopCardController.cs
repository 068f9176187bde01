/*
 * Drives the card of a seasonal collection item. After the regular card setup, it swaps in
 * seasonal sprites, shows the item's seasonal currency amount and tints it with the current
 * season's color. It also highlights the star box button while the seasonal inbox holds at least
 * one of the item.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class SeasonalShopCardController : DefaultShopCardController
    {
        [Inject] public SeasonalStateService SeasonalStateService { protected get; set; }
        [Inject] public SeasonalSpriteRegistry SeasonalSpriteRegistry { private get; set; }

        public override bool StayActive { get { return true; } }

        private SeasonalShopCard view
        {
            get { return View as SeasonalShopCard; }
        }

        public override void Update(IsoItemConfig data, int index)
        {
            base.Update(data, index);
            SetSeasonalGraphics();
            InitPlaceButtonGlow();
        }

        protected void SetSeasonalGraphics()
        {
            OptionalResult<SeasonalState> state = SeasonalStateService.CurrentSeason;
            // Assumes a season is running and its collection lists this item; an empty
            // CurrentSeason or a missing key makes this lookup fail.
            SeasonalConfig.CollectionItemConfig collectionItemConfig = state.Value.Config.CollectionItemDictionary[config.Id];

            view.SeasonalIcon.sprite = SeasonalSpriteRegistry.GetSprite(SeasonalSpriteRegistry.SeasonalIconFilled);
            view.DecoLeft.sprite = SeasonalSpriteRegistry.GetSprite(SeasonalSpriteRegistry.DecoEdge);
            view.DecoRight.sprite = SeasonalSpriteRegistry.GetSprite(SeasonalSpriteRegistry.DecoEdge);

            // The format puts a sign on nonzero amounts: 5 gives "+5", -3 gives "-3" and 0 gives
            // "0".
            view.SeasonalCurrencyLockedText.text = collectionItemConfig.CurrencyAmount.ToString("+#;-#;0");
            view.SeasonalCurrencyText.text = collectionItemConfig.CurrencyAmount.ToString("+#;-#;0");
            view.SeasonalCurrencyText.color = SeasonalStateService.CurrentSeason.Value.Config.ProgressColorExpectedAsHex.ToColor();
        }

        private void InitPlaceButtonGlow()
        {
            // This is rechecked on every Update, so a reused card gains or loses the highlight to
            // match the current inbox count.
            if (StorageStateService.GetStoredIsoItemAmount(config.Id, StorageStateService.BucketType.InboxSeasonal) > 0)
            {
                SpriteEffectFactory.AddButtonHighlight(view.StarBoxButton.gameObject);
            }
            else
            {
                SpriteEffectFactory.RemoveButtonHighlight(view.StarBoxButton.gameObject);
            }
        }
    }
}
