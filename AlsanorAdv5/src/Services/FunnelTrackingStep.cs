/*
 * Members run in declaration order from GameStarted at 0 to JournalContinue at 56. In between come
 * the intro video and dialogues, the first Ho scenes, the island and chair purchase, the estate
 * upgrade and later scene unlocks.
 */
namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Id to identify the different steps in the funnel
    /// </summary>
    public enum FunnelTrackingStep
    {
        GameStarted,
        EndLoadingScreen,
        StartVideo,
        EndVideo,
        /// <summary>
        /// Numbered suffixes keep the parts of a multi-part step apart, for example
        /// JuneIntroDialog_1 is 4 and JuneIntroDialog_5 is 8.
        /// </summary>
        JuneIntroDialog_1,
        JuneIntroDialog_2,
        JuneIntroDialog_3,
        JuneIntroDialog_4,
        JuneIntroDialog_5,
        StartLoadingScreen_2,
        EndLoadingScreen_2,
        JuneMansionDialog_1,
        JuneMansionDialog_2,
        FirstHoSceneStart,
        FirstHoSceneEnd,
        FirstClue,
        JuneTalbotDialog_1,
        JuneTalbotDialog_2,
        JuneTalbotDialog_3,
        JuneTalbotDialog_4,
        EorAnimationStart,
        EorAnimationSkip,
        EorAnimationEnd,
        FirstStarBox,
        GoToIsland,
        EndLoadingScreen_3,
        IslandOpened,
        ShopOpened,
        BuyChairs,
        PlaceChairs,
        FadeToBlack,
        SecondJuneTalbotDialog_1,
        SecondJuneTalbotDialog_2,
        SecondJuneTalbotDialog_3,
        SecondJuneTalbotDialog_4,
        WaitChairs,
        FinishChairs,
        JuneLevelUp,
        CloseLevelUpPopup,
        SceneBrowserOpened,
        SecondHoSceneEnd,
        UpgradeEstateStart,
        UpgradeEstateMainScreen,
        UpgradeEstateTimer,
        UpgradeEstateComplete,
        ThirdHoSceneUnlock,
        ThirdHoSceneEnd,
        FourthHoSceneUnlock,
        FourthHoSceneEnd,
        FifthHoSceneUnlock,
        FifthHoSceneEnd,
        FirstAdvSceneUnlock,
        FirstAdvSceneEnd,
        SixthHoSceneUnlock,
        SixthHoSceneEnd,
        JournalOpened,
        JournalContinue,
        /// <summary>
        /// None is the highest value, 57, so an unset field of this type reads as GameStarted
        /// rather than None.
        /// </summary>
        None
    }
}
