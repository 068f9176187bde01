/*
 * Source of the store popup: the HUD or the star box popup.
 */
namespace Alsanor.Adv5.Store
{
	public enum StorePopupSource
	{
		Hud,
		StarBoxPopup
	}
}
