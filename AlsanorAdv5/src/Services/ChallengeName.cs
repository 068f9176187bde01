namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Names the hidden-object scene results use for the task ids they progress.
    /// </summary>
    public static class ChallengeName
    {
        public const int PlayNHoRounds = ChallengeTaskId.PlayHOScenes;
        public const int GetPerfectBonus = ChallengeTaskId.PlayPerfectHOScene;
        public const int BeatJackInScene = ChallengeTaskId.BeatJack;
        public const int BeatSceneHighscore = ChallengeTaskId.BeatOwnHighscore;
        public const int DiscountedSceneRounds = ChallengeTaskId.PlayDiscounted;
        public const int ScoreNItems = ChallengeTaskId.FindItems;
        /// <summary>
        /// A clue is found with the magnifying glass.
        /// </summary>
        public const int UseNMagnifyingGlasses = ChallengeTaskId.FindClues;
        public const int EarnNCoins = ChallengeTaskId.GetCoinsFromHiddenObjectScenes;
    }
}
