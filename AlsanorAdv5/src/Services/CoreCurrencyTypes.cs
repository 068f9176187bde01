namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The core currencies (CurrencyType's [Core] values) by name, for comparing a cost's currency.
    /// </summary>
    public static class CoreCurrencyTypes
    {
        public const CurrencyType Coins = CurrencyType.Coins;
    }
}
