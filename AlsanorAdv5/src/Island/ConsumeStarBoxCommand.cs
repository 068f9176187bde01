/*
 * Opens one box in a fixed order: Execute checks the stock, DrawCards takes up to CardsPerBox
 * configs from the candidates CanDrop lets through, AssignIsoItems swaps in seasonal items, reward
 * controllers are built from the resulting configs, and one save both consumes the box and claims
 * every reward. Tracking runs only after that save. The cards come back through a coroutine that
 * yields the array once, so callers read the result as a coroutine value.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Opens one star or mastery box: draws its cards from the box's config by their raw
    /// frequency, each drop at most once a box, grants their rewards, uses up the box and saves.
    /// Character cards drop only while the current photo still wants cards; iso items only from a
    /// running season, and in a mastery box only once the mastery counter reaches its threshold.
    /// The result is empty when the player holds no box of the type.
    /// </summary>
    public class ConsumeStarBoxCommand
    {
        /// <summary>
        /// Upper bound only: a box yields fewer cards when fewer candidates pass CanDrop or their
        /// frequencies sum to zero.
        /// </summary>
        public const int CardsPerBox = 3;

        public enum BoxOutcome
        {
            Opened,
            NoBox
        }

        [Inject] public StarBoxStateService StarBoxStateService { protected get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { protected get; set; }
        [Inject] public PhotobookStateService PhotobookStateService { protected get; set; }
        [Inject] public StarBoxConfigService StarBoxConfigService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        private readonly BoxType boxType;

        public ConsumeStarBoxCommand(BoxType boxType)
        {
            this.boxType = boxType;
        }

        public IEnumerator<StarBoxCard[]> Execute()
        {
            string boxId = boxType == BoxType.MasteryBox ? "mastery_box" : "star_box";
            // With no box nothing is drawn or saved. The no-box outcome is still tracked, and the
            // caller gets an empty array.
            if (StarBoxStateService.GetAmount(boxType) <= 0)
            {
                Track(BoxOutcome.NoBox, boxId);
                return Coroutines.Coroutines.Yield(new StarBoxCard[0]);
            }

            // Iso items must be assigned before the reward controllers are created, or iso cards
            // would carry the config's own reward.
            var cardConfigs = DrawCards();
            AssignIsoItems(cardConfigs);
            var cards = cardConfigs.Select(config => new StarBoxCard
            {
                CardId = config.CardId,
                Rarity = config.Rarity,
                RewardController = RewardControllerFactory.Create(config.Reward)
            }).ToArray();
            // Kept index-aligned with cards; TrackIncome pairs rewards[i] with cards[i].
            var rewards = cards.Select(card => card.RewardController).ToArray();

            GameStateService.Save(() =>
            {
                ConsumeBoxes(boxType, cards);
                foreach (var reward in rewards)
                {
                    reward.Claim();
                }
            });
            Track(BoxOutcome.Opened, boxId);
            TrackIncome(rewards, cards, boxId);
            return Coroutines.Coroutines.Yield(cards);
        }

        /// <summary>
        /// The outcome is tracked in lower case, giving "opened" or "nobox".
        /// </summary>
        protected virtual void Track(BoxOutcome outcome, string boxId)
        {
            TrackingService.Track("starbox_open", new Dictionary<string, object>
            {
                { "box_id", boxId },
                { "outcome", outcome.ToString().ToLowerInvariant() }
            });
        }

        protected virtual void TrackIncome(RewardController[] rewards, StarBoxCard[] cards, string boxId)
        {
            for (int i = 0; i < rewards.Length; i++)
            {
                var parameters = rewards[i].DefaultTrackingParameters();
                parameters["source"] = boxId;
                parameters["card_id"] = cards[i].CardId;
                TrackingService.Track("income", parameters);
            }
        }

        /// <summary>
        /// Uses up the box; a mastery box that dropped an iso item restarts the mastery counter.
        /// </summary>
        protected virtual void ConsumeBoxes(BoxType type, StarBoxCard[] cards)
        {
            StarBoxStateService.Consume(type);
            // Resets the counter only when an iso card was actually drawn, not merely allowed by
            // ShouldDropIsoItem.
            if (type == BoxType.MasteryBox && cards.Any(card => card.RewardController.Config.Type == RewardType.Iso))
            {
                StarBoxStateService.ResetMasteryCounter();
            }
        }

        /// <summary>
        /// An iso card gets a random item of the running season's star box collection.
        /// </summary>
        protected virtual void AssignIsoItems(List<StarBoxCardConfig> cardConfigs)
        {
            var items = SeasonalStateService.GetStarBoxIsoItems();
            for (int i = 0; i < cardConfigs.Count; i++)
            {
                var config = cardConfigs[i];
                // With no seasonal items, the card keeps the reward from its config.
                if (config.Reward.Type == RewardType.Iso && items.Count > 0)
                {
                    var reward = new RewardConfig { Type = RewardType.Iso, Id = items[Core.Random.Next(items.Count)].Id, Amount = 1 };
                    // Builds a new config rather than editing the drawn one, because the drawn
                    // objects are the same instances that StarBoxConfigService holds.
                    cardConfigs[i] = new StarBoxCardConfig { CardId = config.CardId, Rarity = config.Rarity, RawFrequency = config.RawFrequency, Reward = reward };
                }
            }
        }

        private List<StarBoxCardConfig> DrawCards()
        {
            var candidates = (boxType == BoxType.MasteryBox ? StarBoxConfigService.MasteryBoxCards : StarBoxConfigService.StarBoxCards)
                .Where(CanDrop).ToList();
            var drawn = new List<StarBoxCardConfig>();
            // Weighted draw without replacement: each pick is removed, so a drop appears at most
            // once per box.
            while (drawn.Count < CardsPerBox && candidates.Count > 0)
            {
                // Recomputed on each pass because the previous pick has been removed from the
                // candidates.
                int total = candidates.Sum(card => card.RawFrequency);
                // Happens when every remaining candidate has zero frequency, which ends the draw
                // early.
                if (total <= 0)
                {
                    break;
                }

                int roll = Core.Random.Next(total);
                // Subtracts frequencies until the roll goes negative. With frequencies 5, 3 and 2
                // the total is 10: rolls 0 to 4 pick the first card, 5 to 7 the second, 8 and 9
                // the third. For a roll of 6, 6-5=1 and 1-3=-2, so the second card is chosen. A
                // zero-frequency card is never chosen.
                var card = candidates.First(candidate => (roll -= candidate.RawFrequency) < 0);
                drawn.Add(card);
                candidates.Remove(card);
            }

            return drawn;
        }

        private bool CanDrop(StarBoxCardConfig card)
        {
            switch (card.Reward.Type)
            {
                case RewardType.Charactercard:
                    // Character cards drop only while the photo book still accepts at least one
                    // card.
                    return PhotobookStateService.GetMaximumDroppingCards() > 0;
                case RewardType.Iso:
                    return SeasonalStateService.HasStarBoxIsoItem()
                        && (boxType != BoxType.MasteryBox || StarBoxStateService.ShouldDropIsoItem());
                case RewardType.Invalid:
                    return false;
                // Any other reward type can always drop.
                default:
                    return true;
            }
        }
    }
}
