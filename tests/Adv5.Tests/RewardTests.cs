using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// Rewards through the program's binder: RewardControllerFactory makes the controller for a
    /// reward config, and claiming it changes the state the reward names.
    /// </summary>
    public class RewardTests : TestGame
    {
        [Fact]
        public void ACurrencyRewardClaimedThroughTheFactoryAddsToThatCurrency()
        {
            var currency = Get<CurrencyStateService>();
            currency.Init(new CurrencyState { Coins = 100, Diamonds = 5 });

            var reward = Get<RewardControllerFactory>().Create(new RewardConfig { Type = RewardType.Currency, Id = "diamonds", Amount = 7 });
            Assert.IsType<CurrencyRewardController>(reward);
            Assert.Equal("7", reward.GetSubtitleText());
            reward.Claim();

            Assert.Equal(12, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
            Assert.Equal(100, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal("diamonds", reward.DefaultTrackingParameters()["currency"]);
        }
    }
}
