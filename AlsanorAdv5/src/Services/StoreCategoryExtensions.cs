/*
 * Maps a store category to the store tab that matches it. Sales, None and any other value fall
 * back to the Hud tab.
 */
using Alsanor.Adv5.Store;

namespace Alsanor.Adv5.Services {
  public static class StoreCategoryExtensions {
    public static StoreTabSource ToStoreTabSource(this StoreCategory storeCategory) {
      switch (storeCategory) {
        case StoreCategory.Coins:
          return StoreTabSource.CoinsStore;
        case StoreCategory.Diamonds:
          return StoreTabSource.DiamondsStore;
        case StoreCategory.Starbox:
          return StoreTabSource.StarBoxStore;
        default:
          return StoreTabSource.Hud;
      }
    }
  }
}
