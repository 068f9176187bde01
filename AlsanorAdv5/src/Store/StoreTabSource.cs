/*
 * Starts with Hud and StarBoxPopup at the same values as StorePopupSource (0 and 1), followed by
 * three store tabs.
 */
namespace Alsanor.Adv5.Store
{
	public enum StoreTabSource
	{
		Hud,
		StarBoxPopup,
		DiamondsStore,
		CoinsStore,
		StarBoxStore
	}
}
