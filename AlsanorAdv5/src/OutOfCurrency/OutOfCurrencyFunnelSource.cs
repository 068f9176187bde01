/*
 * Places an out-of-currency funnel can be opened from, with Unknown as the zero default. Some
 * names also appear in OutOfEnergyFunnelSource with other numbers: Iso is 11 here but 1 there, so
 * the two enums can't be cast into each other.
 */
namespace Alsanor.Adv5.OutOfCurrency
{
    public enum OutOfCurrencyFunnelSource
    {
        Unknown,
        ClearObstacle,
        SpeedUpUpgrade,
        RegionUnlock,
        ConfirmPlacement,
        ConfirmShrubPlacement,
        UpgradeBuilding,
        OutOfEnergy,
        JuneNameChange,
        LifeCycleOffer,
        DrinkCooldownSpeedUp,
        Iso,
        SceneBrowser,
        EndRound,
        VisitFriends,
        OutOfCurrency,
        ClubCreation
    }
}
