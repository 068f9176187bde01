namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Where a challenge task's action button takes the player.
    /// </summary>
    public enum ChallengeTaskTarget
    {
        None,
        SceneBrowser,
        StarBox,
        SeasonalSet,
        Island,
        VisitFriends,
        Landmark
    }
}
