namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Shop categories for shrubs.
    /// </summary>
    public enum ShrubShopCategory
    {
        /// <summary>
        /// This is a different type from Island.ShrubShopCategory, which has Shop and LoyaltyCard.
        /// </summary>
        Normal,

        Seasonal
    }
}
