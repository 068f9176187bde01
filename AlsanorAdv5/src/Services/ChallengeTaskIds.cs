namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Task ids as ChallengesTaskFactory picks the task class by them. The ids shared with
    /// ChallengeTaskId keep its numbers; ids above 20 are the tasks ChallengeTaskId does not name.
    /// All values must stay distinct, since they are switch labels.
    /// </summary>
    public static class ChallengeTaskIds
    {
        public const int Awaiting = ChallengeTaskId.Await;
        public const int GiftShrubs = ChallengeTaskId.GiftShrubs;
        public const int PlayAnyDiscounted = ChallengeTaskId.PlayDiscounted;
        public const int CollectEarningsInEstate = ChallengeTaskId.EarnCoinsFromEstate;
        public const int SpendSeasonalCoins = ChallengeTaskId.SpendCoinsOnSeasonal;
        public const int FinishIsometricItems = ChallengeTaskId.RemoveBows;
        public const int TravelToOtherChapter = ChallengeTaskId.TravelToNewChapter;
        public const int LandmarkRenovations = ChallengeTaskId.LandmarkRenovations;
        public const int SpendCoins = 21;
        public const int WineryChests = 22;
        public const int SaunaChests = 23;
        public const int OrchardChests = 24;
        public const int FleaMarketCoins = 25;
        public const int PlaceIsoItems = 26;
    }
}
