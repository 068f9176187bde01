/*
 * Drink view for the player's own drink, adding the panel handed to ReceiveHeartController.
 */
namespace Alsanor.Adv5.Cafe
{
	public class GiftedDrinkView : DrinkView
	{
		public DrinkUserInfoView HeartInfoView;
	}
}
