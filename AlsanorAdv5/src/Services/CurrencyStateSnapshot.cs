namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A copy of the balances at one moment, for views that tween from an old value to a new one;
    /// changing it leaves the state as it is.
    /// </summary>
    public class CurrencyStateSnapshot
    {
        public int Coins;
        public int Diamonds;
        public int Compasses;
        public int Hearts;

        public CurrencyStateSnapshot(CurrencyState state)
        {
            Coins = state.Coins;
            Diamonds = state.Diamonds;
            Compasses = state.Compasses;
            Hearts = state.Tips;
        }
    }
}
