/*
 * Named visibility windows for a blocker, each phrased relative to a 1st and a 2nd point: forever,
 * until, from or only at.
 */
namespace Alsanor.Adv5.HiddenObject
{
    public enum BlockerVisibility
    {
        Forever,
        Until1st,
        Until2nd,
        From1stForever,
        From1stUntil2nd,
        From2ndForever,
        From1stBefore2nd,
        StartUntilBeforeEncountering2nd,
        BeforeEncountering2ndUntilEnd,
        OnlyAt1st,
        OnlyAt2nd
    }
}
