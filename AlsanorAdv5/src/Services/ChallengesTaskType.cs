namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Task id that buying seasonal shop items with coins progresses, by the coins spent.
    /// </summary>
    public static class ChallengesTaskType
    {
        public const int BuySeasonalShopItems = ChallengeTaskId.SpendCoinsOnSeasonal;
    }
}
