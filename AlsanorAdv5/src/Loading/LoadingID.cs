/*
 * Identifies loading steps and screens by implicit ordinals in declaration order, from Island at 0
 * to TimeAttack at 13.
 */
namespace Alsanor.Adv5.Loading
{
    public enum LoadingID
    {
        Island,
        IslandBackground,
        IslandContent,
        HiddenObject,
        HiddenObjectContent,
        Adventure,
        AdventureContent,
        FunnelCaptions,
        HighscoreToSceneBrowser,
        Bootstrap,
        Dialogue,
        AdventureAdditional,
        SpotTheDifference,
        TimeAttack
    }
}
