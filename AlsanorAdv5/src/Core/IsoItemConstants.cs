
namespace Alsanor.Adv5.Core
{
	/// <summary>
	/// Constants related to IsoItems. Stores the item ids of special items which need special 
	/// treatment in the items map as well as a fixed IsoItemInstance iso tag,
	/// stored in the IsoRegionDefinition
	/// </summary>
	public class IsoItemConstants {
		/// <summary>
		/// The region and sub-region ids are numeric strings while the other special items use word
		/// ids.
		/// </summary>
		public const string IsoItemIdRegion = "300";
		public const string IsoItemIdSubRegion = "301";
		public const string IsoItemIdVisitFriendsBoat = "visit_friends";
		public const string IsoItemIdStorageCargoShip = "storage";
		public const string IsoItemIdMailbox = "mailbox";
		public const string IsoItemIdDailyLoginBonusTruck = "truck";
		public const string IsoItemIdAlsanorNetworkPlane = "alsanor_network";
		public const string IsoItemIdUnlockedRegion = "unlocked_region";

		/// <summary>
		/// Overlay strength values applied while the shop is open, lighter for items than for the
		/// ground.
		/// </summary>
		public const float ShopOverlayStrengthItem = 0.2f;
		public const float ShopOverlayStrengthGround = 0.3f;
	}
}
