/*
 * Keeps challenge task ids as int constants rather than an enum, so they are stored and compared
 * as plain ints. The ids run from 0 to 20 without gaps.
 */
namespace Alsanor.Adv5.Services
{
    public static class ChallengeTaskId
    {
        /// <summary>
        /// Await is 0, the default of an int, so an id that was never set equals Await.
        /// </summary>
        public const int Await = 0;
        public const int PlayHOScenes = 1;
        public const int PlayPerfectHOScene = 2;
        public const int GiftShrubs = 3;
        public const int OpenStarBox = 4;
        public const int OpenMastery = 5;
        public const int BeatJack = 6;
        public const int BeatOwnHighscore = 7;
        public const int PlayDiscounted = 8;
        public const int FindItems = 9;
        public const int FindClues = 10;
        public const int EarnCoinsFromEstate = 11;
        public const int GetCoinsFromHiddenObjectScenes = 12;
        public const int SpendCoinsOnSeasonal = 13;
        public const int GetMaterials = 14;
        public const int RemoveBows = 15;
        public const int LevelUp = 16;
        public const int TravelToNewChapter = 17;
        public const int GetCharacterCards = 18;
        public const int GetCompasses = 19;
        public const int LandmarkRenovations = 20;
    }
}
