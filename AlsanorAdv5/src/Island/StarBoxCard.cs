/*
 * Plain data for one star box card: id, rarity and reward controller.
 */
namespace Alsanor.Adv5.Island
{
    using Core;
    using Services;

    // ReSharper disable once InconsistentNaming
    public class StarBoxCard
    {
        public string CardId;
        public Rarity Rarity;
        public RewardController RewardController;
    }
}
