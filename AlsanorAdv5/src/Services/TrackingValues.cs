/*
 * Holds the string values, plus two integer codes, that tracking calls send, grouped into nested
 * static classes by game feature. Every member is a const, so C# copies the literal into each call
 * site at compile time, and a changed value only reaches code that is recompiled. The same string
 * often appears in several groups, such as open, claim or watch_ad, while similar names can carry
 * different strings across groups. Choose the constant from the group that matches the event being
 * tracked.
 */
namespace Alsanor.Adv5.Services
{
	public static class TrackingValues
	{
		/// <summary>
		/// Start, Open, Claim and Complete reuse strings also found in other groups, such as
		/// Photobook.Start and Season.Claim, so these values alone do not identify a time-limited
		/// event.
		/// </summary>
		public static class TimeLimitedEvent
		{
			public const string Preview = "preview";
			public const string Active = "active";
			public const string Cooldown = "cooldown";
			public const string Claim = "claim";
			public const string Start = "start";
			public const string Open = "open";
			public const string Complete = "complete";
			public const string Deeplink = "deeplink";

			/// <summary>
			/// Pairs the type token_event with three subtype values; EventSubTypeBoth is
			/// ho_challenges, the other two subtypes joined with an underscore.
			/// </summary>
			public class TokenEvent
			{
				public const string Type = "token_event";
				public const string EventSubTypeHO = "ho";
				public const string EventSubTypeChallenges = "challenges";
				public const string EventSubTypeBoth = "ho_challenges";
			}
		}

		public static class Adventure
		{
			public const string SkipAdventureScene = "adv_skip";
		}

		public static class Aviary
		{
			public const string NameBird = "name_bird";
			public const string ReleaseBird = "release_bird";
		}

		/// <summary>
		/// Pairs a Source value with two SType values, matching the Source and SType naming used in
		/// PayFunnel.
		/// </summary>
		public static class Cafe
		{
			public const string Source = "cafe";
			public const string STypeTipShop = "tip_shop";
			public const string STypeBar = "bar";
		}

		/// <summary>
		/// OpenPopup sends plain open, the same string as many Open members elsewhere. Complete
		/// sends complete, while DailyLoginBonus.Completed sends completed.
		/// </summary>
		public static class Challenges
		{
			public const string TaskFinish = "task_finish";
			public const string TaskSkip = "task_skip";
			public const string WatchAd = "watch_ad";
			public const string Complete = "complete";
			public const string TaskCollect = "task_collect";
			public const string NewChallenge = "new_challenge";
			public const string NewTask = "new_task";
			public const string OpenPopup = "open";
		}

		/// <summary>
		/// Unlocked sends unlock and Completed sends completed; the member names do not fix the
		/// form of the strings, so check the literal when matching reported events.
		/// </summary>
		public static class DailyLoginBonus
		{
			public const string Open = "open";
			public const string Claim = "claim";
			public const string Completed = "completed";
			public const string Unlocked = "unlock";
		}

		/// <summary>
		/// ForceOpen and LifeCycleSale.PopupForced both send popup_force, and WatchAd shares
		/// watch_ad with Challenges and Landmark.
		/// </summary>
		public static class EnergyDiscount
		{
			public const string Open = "open";
			public const string ForceOpen = "popup_force";
			public const string WatchAd = "watch_ad";
			public const string Close = "close";
			public const string Starboost = "starboost";

			public const string UsedEnergyDiscountPerDay = "number_of_uses_today";
			public const string CurrentMaxEnergyDiscountsPerDay = "current_configured_ad_limit";
		}

		/// <summary>
		/// PopupDisplayed sends pop_up_displayed, as does MergeState.PopupDisplayed.
		/// SourceOutOfEnergy and SourceVisitFriendsPopup send the same out_of_energy and
		/// visit_friends strings as the matching PayFunnel and Source entries.
		/// </summary>
		public static class Facebook
		{
			public const string PopupDisplayed = "pop_up_displayed";
			public const string PopupClosed = "pop_up_closed";
			public const string PopupLoginSuccess = "pop_up_login_success";

			public const string Login = "login";
			public const string LoginFailed = "login_failed";
			public const string Logout = "logout";

			public const string SourceOutOfEnergy = "out_of_energy";
			public const string SourceReminderPopup = "reminder_popup";
			public const string SourceSettings = "settings";
			public const string SourceTitle = "title";
			public const string SourceFbRewardPopup = "fb_reward_popup";
			public const string SourceVisitFriendsPopup = "visit_friends";
			public const string SourceLeaderboard = "leaderboard";
			public const string SourcePlayerProfile = "player_profile";
		}

		/// <summary>
		/// TimeLimitedEventToken sends the short form tle_token.
		/// </summary>
		public static class Income
		{
			public const string Building = "building";
			public const string Consumable = "consumable";
			public const string TimeLimitedEventToken = "tle_token";
		}

		/// <summary>
		/// Mixes full and shortened strings: SceneBrowser sends scene_browser, but VolumeBrowser
		/// sends vol_browser and Volume sends vol.
		/// </summary>
		public static class Journal
		{
			public const string Open = "open";
			public const string ChangeTab = "change_tab";
			public const string TapClue = "tap_clue";
			public const string TravelNow = "travel_now";
			public const string SceneBrowser = "scene_browser";
			public const string VolumeStart = "volume_start";
			public const string Unlock = "unlock";
			public const string Mastered = "mastered";
			public const string VolumeBrowser = "vol_browser";
			public const string Volume = "vol";
		}

		public static class Landmark
		{
			public const string Open = "open";
			public const string Renovate = "renovate";
			public const string WatchAd = "watch_ad";
			public const string Extrashift = "extrashift";
			public const string Upgrade = "upgrade";
		}

		/// <summary>
		/// The only group holding integer constants: 0 for PopupShown and 1 for Agreed, plus a
		/// version string set to 1.0.
		/// </summary>
		public static class LicenseTermsPopup
		{
			public const int PopupShown = 0;
			public const int Agreed = 1;

			public const string FixedVersionNumber = "1.0";
		}

		/// <summary>
		/// PurchaseSuccess sends purchase, and Purchase.LifeCycleSale and Source.LifeCycleOffer
		/// both send lco.
		/// </summary>
		public static class LifeCycleSale
		{
			public const string PopupForced = "popup_force";
			public const string Open = "open";
			public const string PurchaseSuccess = "purchase";
		}

		/// <summary>
		/// msg_received, msg_open and msg_close carry a msg_ prefix, while Open and Close send bare
		/// open and close, so the two pairs stay distinct strings.
		/// </summary>
		public static class Mailbox
		{
			public const string MsgReceived = "msg_received";
			public const string MsgOpen = "msg_open";
			public const string MsgClose = "msg_close";

			public const string OpenMemorybox = "memorybox_open";
			public const string RewardClaimed = "reward_claimed";

			public const string FollowLink = "follow_link";
			public const string RejectLink = "reject_link";

			public const string Open = "open";
			public const string Close = "close";
		}

		public static class MergeState
		{
			public const string PopupDisplayed = "pop_up_displayed";
			public const string PickNew = "pick_new";
			public const string PickOld = "pick_old";
		}

		/// <summary>
		/// Combines several kinds of value: Flow* names, SType* currency types, Source* values, and
		/// unprefixed values such as map, popup, dont_leave, open and buy_product.
		/// </summary>
		public static class PayFunnel
		{
			public const string Map = "map";
			public const string Popup = "popup";
			public const string DontLeave = "dont_leave";
			public const string Open = "open";
			public const string BuyProduct = "buy_product";
			public const string FlowOutOf = "out_of";
			public const string FlowShop = "shop";
			public const string FlowStarBox = "star_box";

			/// <summary>
			/// SourceStarBoxPopup sends get_more, which does not echo its member name, so search by
			/// the string when tracing it.
			/// </summary>
			public const string STypeCoins = "coins";
			public const string STypeDiamonds = "diamonds";
			public const string STypeEnergy = "energy";
			public const string SourceStarBoxPopup = "get_more";

			public const string SourceHud = "hud";
			public const string SourceSceneBrowser = "scene_browser";
			public const string SourceEndOfRound = "end_of_round";

			/// <summary>
			/// SceneBrowser and SourceSceneBrowser both send scene_browser, whereas
			/// Source.SceneBrowser sends sbrowser; the chosen group decides which string goes out.
			/// </summary>
			public const string SceneBrowser = "scene_browser";

			/// <summary>
			/// Several Source* strings here differ slightly from close counterparts elsewhere. For
			/// example, clear_obstacle sits beside Source.Event's clear_obstacles and
			/// PurchaseIsoItem's iso_clear_obstacle, and speed_up_upgrade sits beside
			/// Source.Event's speed_upgrade.
			/// </summary>
			public const string SourceDiamondsStore = "diamonds_store";
			public const string SourceCoinsStore = "coins_store";
			public const string SourceStarBoxStore = "star_box_store";
			public const string SourceSpeedUpUpgrade = "speed_up_upgrade";
			public const string SourceRegionUnlock = "region_unlock";
			public const string SourceConfirmPlacement = "confirm_placement";
			public const string SourceConfirmShrubPlacement = "confirm_shrub_placement";
			public const string SourceUpgradeBuilding = "upgrade_building";
			public const string SourceOutOfEnergy = "out_of_energy";
			public const string SourceJuneNameChange = "name_change";
			public const string SourceClearObstacle = "clear_obstacle";
			/// <summary>
			/// SpotTheDifference is std, the same string as Source.SpotTheDifference and
			/// SpotTheDifference.EventType.
			/// </summary>
			public const string SpotTheDifference = "std";
			public const string SourceIso = "iso";
			public const string SourceVisitFriends = "visit_friends";

			public const string OutOfCurrency = "out_of_currency";
		}

		public static class Photobook
		{
			public const string Open = "open";
			public const string OpenBoxes = "open_boxes";
			public const string Start = "start";
			public const string Complete = "complete";
			public const string Unlock = "unlock";
		}

		public static class PlayerProfiles
		{
			public const string BlockUser = "block_user";
			public const string UnblockUser = "unblock_user";
			public const string SelectAvatar = "avatar_select";
			public const string Rename = "rename";
			public const string Reverted = "reverted";
			public const string TutorialDefaultStart = "tutorial_default_start";
			public const string TutorialDefaultEnd = "tutorial_default_end";
			public const string TutorialFollowupStart = "tutorial_followup_start";
			public const string TutorialFollowupEnd = "tutorial_followup_end";
		}

		/// <summary>
		/// Energy sends energy, as does PayFunnel.STypeEnergy; PlayerProfileRename is
		/// profile_rename, and LifeCycleSale is the short lco.
		/// </summary>
		public static class Purchase
		{
			public const string Timer = "timer";
			public const string Area = "area";
			public const string Upgrade = "upgrade";
			public const string Seasonal = "seasonal";
			public const string Material = "material";
			public const string Energy = "energy";
			public const string PlayerProfileRename = "profile_rename";
			public const string PlayerProfile = "player_profile";
			public const string LifeCycleSale = "lco";
			public const string Store = "store";
		}

		/// <summary>
		/// Notification, overview and centrepiece popup values share a pop_ prefix with a _show or
		/// _open, _close or _confirm suffix. Completed sends complete, and IsInTutorial sends
		/// tutorial.
		/// </summary>
		public static class Season
		{
			public const string Start = "start";
			public const string End = "end";
			public const string Completed = "complete";
			public const string Claim = "claim";
			public const string CurrencyCollected = "currency_collected";
			public const string NotificationShown = "pop_notify_show";
			public const string NotificationClosed = "pop_notify_close";
			public const string NotificationConfirmed = "pop_notify_confirm";
			public const string OverviewOpened = "pop_overview_open";
			public const string OverviewClosed = "pop_overview_close";
			public const string CenterpiecePopupOpened = "pop_centerpiece_open";
			public const string CenterpiecePopupClosed = "pop_centerpiece_close";
			public const string IsInTutorial = "tutorial";

			/// <summary>
			/// Lists ten step strings ending with tutorial_finished; they are independent
			/// constants, so nothing here checks their order or completeness.
			/// </summary>
			public static class TutorialStep
			{
				public const string ShowcaseGazeboPopup = "showcase_gazebo_popup";
				public const string StartCollecting = "start_collecting";
				public const string CollectionPointAck = "collection_point_ack";
				public const string EarnMorePointsAck = "earn_more_points_ack";
				public const string UniqueCentrepieceAck = "unique_centrepiece_ack";
				public const string BeagleTapShow = "beagle_tap_show";
				public const string ClaimDiamondGift = "claim_diamond_gift";
				public const string BeagleTapPurchase = "beagle_tap_purchase";
				public const string BeaglePlaceIso = "beagle_place_iso";
				public const string TutorialFinished = "tutorial_finished";
			}
		}

		/// <summary>
		/// Most values here shorten their names: SceneBrowser is sbrowser, EndRound is end_round,
		/// StarBox is starbox, and LifeCycleOffer is lco.
		/// </summary>
		public static class Source
		{
			public const string Iso = "iso";
			public const string SceneBrowser = "sbrowser";
			public const string EndRound = "end_round";
			public const string OutOfEnergy = "out_of_energy";
			public const string StarBox = "starbox";
			public const string VisitFriends = "visit_friends";
			public const string JuneNameChange = "name_change";
			public const string SpotTheDifference = "std";
			public const string LifeCycleOffer = "lco";

			public static class Event
			{
				public const string ClearObstacles = "clear_obstacles";
				public const string SpeedUpgrade = "speed_upgrade";
				public const string RegionUnlock = "region_unlock";
				public const string ConfirmPlacement = "confirm_placement";
				public const string UpgradeBuilding = "upgrade_building";
			}

			/// <summary>
			/// Every value except Shop and VisitFriendShop carries an iso_ prefix. RegionUnlock
			/// sends iso_unlock_region, with verb and noun in the reverse order from Source.Event's
			/// region_unlock.
			/// </summary>
			public static class PurchaseIsoItem
			{
				public const string Shop = "shop";
				public const string VisitFriendShop = "visit_friend_shop";
				public const string ClearObstacle = "iso_clear_obstacle";
				public const string RegionUnlock = "iso_unlock_region";
				public const string Speedup = "iso_speedup";
				public const string UpgradeBuilding = "iso_upgrade_building";
				public const string ConstructBulding = "iso_construct_building";
			}
		}

		public static class SpotTheDifference
		{
			public const string EventType = "std";
		}

		/// <summary>
		/// StarBox and StarBoxInfo both define UI as ui, and Open and Buy here send bare open and
		/// buy.
		/// </summary>
		public static class StarBox
		{
			public const string UI = "ui";
			public const string OpenScreen = "open_screen";
			public const string Star = "star";
			public const string Mastery = "mastery";
			public const string Obtain = "obtain";
			public const string Open = "open";
			public const string Buy = "buy";
		}

		public static class StarBoxInfo
		{
			public const string UI = "ui";
			public const string StarInfoScreen = "star_info_screen";
			public const string MasteryInfoScreen = "mastery_info_screen";
		}

		/// <summary>
		/// OutOfBoostPopup sends out_of_popup, without the word boost.
		/// </summary>
		public static class Starboost
		{
			public const string MasteryTutorial = "mastery_tutorial";
			public const string SceneBrowserTutorial = "scene_browser_tutorial";
			public const string ActivationPopup = "activation_popup";
			public const string Activated = "activated";
			public const string OutOfBoostPopup = "out_of_popup";
			public const string GoToBoxStore = "go_to_box_store";
		}

		/// <summary>
		/// Strings fall into sets: by_ values, from_ values, added and removed, and drag_drop, tap,
		/// place_another and none. Drag sends drag_drop, not drag.
		/// </summary>
		public static class Storage
		{
			public const string Drag = "drag_drop";
			public const string Tap = "tap";
			public const string PlaceAnother = "place_another";
			public const string None = "none";
			public const string ByUser = "by_user";
			public const string ByAdminCommand = "by_admin_command";
			public const string BySeason = "by_season";
			public const string FromDefaultList = "from_default_list";
			public const string FromInboxList = "from_inbox_list";
			public const string Added = "added";
			public const string Removed = "removed";
		}

		/// <summary>
		/// Includes shortened values: ClaimLoyaltyReward sends claim_lt_reward, and LoyaltyTab
		/// sends lt_tab. TapShip and TapBoat are separate strings.
		/// </summary>
		public static class UIUsage
		{
			public const string TapShip = "tap_ship";
			public const string LongTap = "long_tap";
			public const string IsoMenu = "iso_menu";
			public const string OnTooltip = "on_tooltip";
			public const string Cancel = "cancel";
			public const string Open = "open";
			public const string Close = "close";
			public const string Storage = "storage";
			public const string SceneBrowser = "scene_browser";
			public const string Tutorial = "tutorial";
			public const string GameSettings = "game_settings";
			public const string Notifications = "notifications";
			public const string VisitFriends = "visit_friends";
			public const string TapBoat = "tap_boat";
			public const string CollectStamp = "collect_stamp";
			public const string ClaimLoyaltyReward = "claim_lt_reward";
			public const string LoyaltyTab = "lt_tab";
			public const string IslandMap = "island_map";
			public const string Button = "button";
			public const string GesturePan = "gesture_pan";
			public const string GestureZoom = "gesture_zoom";
		}

		/// <summary>
		/// Placement names come first, followed by Sdk, Request and Video values that share the
		/// sdk_, request_ and video_ prefixes.
		/// </summary>
		public static class VideoAds
		{
			public const string Landmark = "landmark";
			public const string Challenges = "challenges";
			public const string EnergyDiscount = "energy_discount";
			public const string PreloadInit = "preload_init";
			public const string Button = "button";

			public const string SdkNotInitialisedYet = "sdk_not_initialised_yet";
			public const string SdkInitialised = "sdk_initialised";
			public const string RequestStart = "request_start";
			/// <summary>
			/// Some values drop letters from their names: RequestFilled sends request_fill,
			/// RequestTimedOut sends request_timeout, and VideoTimedOut sends video_timeout.
			/// </summary>
			public const string RequestFilled = "request_fill";
			public const string RequestAlreadyFilled = "request_already_filled";
			public const string RequestTimedOut = "request_timeout";
			public const string RequestNoInventory = "request_no_inventory";
			public const string RequestFailed = "request_failed";
			public const string VideoStart = "video_start";
			public const string VideoTimedOut = "video_timeout";
			public const string VideoExpired = "video_expired";
			public const string VideoFailed = "video_failed";
			public const string VideoEnd = "video_end";
			public const string VideoEndWithoutRewardOrVideoCancelled = "video_end_no_reward_or_cancelled";
			public const string UserCancelled = "user_cancelled";
		}

		/// <summary>
		/// VisitFriend sends the singular visit_friend, while the visit_friends string used in
		/// other groups is plural.
		/// </summary>
		public static class VisitFriends
		{
			public const string VisitFriend = "visit_friend";
			public const string NextFriend = "next_friend";
			public const string PlayerProfile = "player_profile";
			public const string ClearShrub = "clear_shrub";
			public const string ActivityLog = "activity_log";

			/// <summary>
			/// Tooltip values use a tt_ prefix except TooltipNone, which sends no_tt;
			/// TooltipShrubRefill sends tt_shrubs_recharged.
			/// </summary>
			public const string TooltipShrubReceived = "tt_shrub_received";
			public const string TooltipNewSeasonal = "tt_new_seasonal";
			public const string TooltipShrubRefill = "tt_shrubs_recharged";
			public const string TooltipShrubsAvailable = "tt_shrubs_available";
			public const string TooltipNone = "no_tt";
		}
	}
}
