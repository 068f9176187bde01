/*
 * Places an out-of-energy funnel can be opened from; Unknown is 0.
 */
namespace Alsanor.Adv5.OutOfEnergy
{
    public enum OutOfEnergyFunnelSource
    {
        Unknown,
        Iso,
        EndRound,
        SceneBrowser,
        SpotTheDifference
    }
}
