/*
 * Tabs of the island shrub shop; Alsanor.Adv5.Services declares a different ShrubShopCategory with
 * its own members.
 */
namespace Alsanor.Adv5.Island
{
    public enum ShrubShopCategory
    {
        Shop,
        LoyaltyCard
    }
}
