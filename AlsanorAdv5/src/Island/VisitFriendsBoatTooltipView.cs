/*
 * Boat tooltip view: a background button and four icon images, of which the controller picks one
 * to show.
 */
using Alsanor.Adv5.Core;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class VisitFriendsBoatTooltipView : IslandTooltipView
	{
		public SimpleButton BackgroundButton;
		public Image ShrubGiftedImage;
		public Image SeasonalShrubImage;
		public Image ShopReplenishedImage;
		public Image ShrubAvailableImage;
	}
}
