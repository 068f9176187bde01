/*
 * Serves the café drink and tip shop settings read from JSON. Init stores one CafeConfig, and
 * every getter reads through it, so Init must run first or the getters throw on a null config. All
 * drink timings, costs and rewards come from the first entry of the drinks_feature array. The
 * tutorial drink is built from the stored tutorial id, with an expiry set to the scheduler's
 * current UTC time plus the active time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class CafeConfig
    {
        /// <summary>
        /// GetTutorialDrinkState reads this string id, not the int tutorial_drink inside
        /// DrinksFeatureConfig; it stays "1" when the JSON omits the key.
        /// </summary>
        [JsonProperty("tutorial_drink")]
        public string TutorialDrinkId = "1";

        [JsonProperty("drinks_feature")]
        private DrinksFeatureConfig[] drinksFeatureConfig;

        /// <summary>
        /// Only element 0 of drinks_feature is read, so an empty array makes every drink getter
        /// throw IndexOutOfRangeException.
        /// </summary>
        [JsonIgnore]
        public DrinksFeatureConfig DrinksFeatureConfig => drinksFeatureConfig[0];

        [JsonProperty("tip_shop")]
        public List<TipShopItemConfig> TipShopItemConfigs;

        [JsonProperty("drinks")]
        public DrinkConfig[] DrinkConfigs;
    }

    public class CafeConfigService
    {
        private CafeConfig config;

        public List<TipShopItemConfig> TipShopItems => config.TipShopItemConfigs;

        public void Init(CafeConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// The config holds whole seconds, so a refill_time of 3600 becomes one hour.
        /// </summary>
        public TimeSpan GetDrinkRefillTime() => TimeSpan.FromSeconds(config.DrinksFeatureConfig.RefillTime);

        /// <summary>
        /// The older name of the refill time: how long after a round the next can be sent.
        /// </summary>
        public TimeSpan GetDrinkRefreshCooldown() => GetDrinkRefillTime();

        public TimeSpan GetDrinkActiveTime() => TimeSpan.FromSeconds(config.DrinksFeatureConfig.ActiveTime);

        public CostConfig GetExtraDrinkCost()
        {
            return config.DrinksFeatureConfig.ExtraDrinkCost;
        }

        public CostConfig GetDrinkCooldownSkipCost()
        {
            return config.DrinksFeatureConfig.CooldownSkipCost;
        }

        public RewardConfig GetDrinkRewardTemplate()
        {
            return config.DrinksFeatureConfig.BaseRecipientReward;
        }

        public RewardConfig GetHeartReward()
        {
            return config.DrinksFeatureConfig.BaseSenderReward;
        }

        public List<DrinkConfig> AllDrinks() => config.DrinkConfigs.ToList();

        public int GetDrinksPerRefill()
        {
            return config.DrinksFeatureConfig.MaxDrinksPerRefill;
        }

        /// <summary>
        /// The range is open at start and closed at end. With start 10 and end 20, items needing 11
        /// to 20 stars are returned and 10 is not, so the ranges 0–10 and 10–20 never return the
        /// same item twice.
        /// </summary>
        public IEnumerable<TipShopItemConfig> GetTipShopItemsWithUnlockBetween(int start, int end)
        {
            return TipShopItems
              .Where(c => c.StarsRequirement > start && c.StarsRequirement <= end)
              .ToList();
        }

        /// <summary>
        /// The expiry is scheduler.UtcNow plus GetDrinkActiveTime, so an active_time of 300 expires
        /// five minutes after now. The sender is the tutorial NPC and the only receiver is the
        /// current environment's SBSGameId.
        /// </summary>
        public DrinkState GetTutorialDrinkState(IScheduler scheduler)
        {
            return new DrinkState
            {
                Data = new DrinkMessageData
                {
                    Id = "Tutorial",
                    DrinkType = config.TutorialDrinkId,
                    ExpirationDate = scheduler.UtcNow + this.GetDrinkActiveTime(),
                },
                SenderId = SocialUserFactory.GetTutorialNpcSbsId(),
                Receivers = new GameStateList<string>(new List<string> { AppEnvironment.GetCurrent().SBSGameId }),
            };
        }
    }
}
