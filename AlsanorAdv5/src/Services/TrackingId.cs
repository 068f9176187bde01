/*
 * String constants for tracking: TrackingId holds event names, TrackingKeys holds parameter key
 * names, and two enums cover video ad results and the visit-friends funnel steps. Common keys sit
 * directly in TrackingKeys, and 34 nested classes group the rest, most of them named after a
 * TrackingId member. Any comparison sees the string value, not the C# name, and several different
 * names share one value. Because the values are const, they are compiled into the calling code, so
 * changing one means rebuilding its callers.
 */
using System;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// All 34 event values are distinct, so each value identifies exactly one member. Short values
    /// such as lco, dlb, tle, lt and ltp stand as given, and the member name is the only readable
    /// label here.
    /// </summary>
    public static class TrackingId
    {
        public const string PaymentDetails = "payment_details";
        public const string Purchase = "purchase";
        public const string Scul = "scul";
        public const string StarBox = "star_box";
        public const string Income = "income";
        public const string PayFunnel = "pay_funnel";
        public const string Photobook = "photobook";
        public const string Journal = "journal";
        public const string LevelUp = "levelup";
        public const string VideoAds = "video_ads";
        /// <summary>
        /// Separate event from VideoAds, with the short value va instead of video_ads.
        /// </summary>
        public const string VideoAdsWebGL = "va";
        public const string Landmark = "landmark";
        public const string Aviary = "aviary";
        /// <summary>
        /// Same string, edisc, as TrackingKeys.EDiscount, so the value alone does not tell the
        /// event from the key.
        /// </summary>
        public const string EnergyDiscount = "edisc";
        public const string Facebook = "facebook";
        public const string MergeState = "merge_state";
        public const string RateFilter = "rate_filter";
        public const string VisitFriends = "visit_friends";
        /// <summary>
        /// No nested TrackingKeys class has this name. The se_ prefixed keys are in
        /// TrackingKeys.SeasonalItems, and BuildingStep.Season reuses the value season as a key.
        /// </summary>
        public const string Season = "season";
        public const string BuildingStep = "building_step";
        public const string UIUsage = "ui_usage";
        public const string DeveloperLogs = "dev_log";
        public const string IslandSpace = "island_space";
        public const string Storage = "storage";
        public const string Mailbox = "mailbox";
        public const string Starboost = "starboost";
        public const string Challenges = "challenges";
        public const string LifeCycleSale = "lco";
        public const string PlayerProfile = "player_profile";
        public const string DailyLoginBonus = "dlb";
        public const string JJEvent = "jjevent";
        public const string TimeLimitedEvent = "tle";
        public const string ShrubLoyalty = "lt";
        public const string LicenseTermsPopup = "ltp";
    }

    /// <summary>
    /// Nested classes are plain static holders, so a key is written as TrackingKeys.Income.Qty. Two
    /// classes can define the same value without any compile-time clash, and nothing in the
    /// compiler flags duplicate const values.
    /// </summary>
    public static class TrackingKeys
    {
        // Common Keys
        public const string Env = "env";
        public const string Soc = "soc";
        public const string Hac = "hac";
        public const string Energy = "energy";
        public const string EDiscount = "edisc";
        public const string Chpit = "chpit";
        /// <summary>
        /// Lvl and Lvln, like Rlvl and Rlvln, differ by one letter in both name and value (lvl,
        /// lvln). An edit that drops the n makes the two values equal without any error.
        /// </summary>
        public const string Lvl = "lvl";
        public const string Lvln = "lvln";
        public const string Jlvl = "jlvl";
        public const string Star = "star";
        public const string CurrentPrestige = "cprestige";
        public const string CalculatedPrestige = "calcprestige";
        public const string Prestige = "prestige";
        public const string Prnext = "prnext";
        public const string Rlvl = "rlvl";
        public const string Rlvln = "rlvln";
        public const string Trounds = "t_rounds";
        public const string Duration = "duration";
        public const string Rounds = "rounds";
        public const string StartLvl = "startlvl";
        public const string LSource = "lsource";
        public const string RoundId = "round_id";
        public const string SWon = "s_won";
        public const string Clue = "clue";
        public const string Outcome = "outcome";
        public const string Score = "score";
        public const string Obj = "obj";
        public const string Mobj = "mobj";
        public const string Hint = "hint";
        public const string LevelStars = "s_lvl";
        public const string ChapterStars = "s_ch";
        public const string PerfectRound = "per";
        /// <summary>
        /// Subtype1 and Subtype2 give st1 and st2, as do Landmark.St1, Landmark.St2 and
        /// PaymentDetails.Subtype1. DailyLoginBonus, PlayerProfile, TimeLimitedEvent and VideoAds
        /// use subtype1 and subtype2 instead, and those spellings are different keys.
        /// </summary>
        public const string Subtype1 = "st1";
        public const string Subtype2 = "st2";
        public const string EndOfContent = "eoc";
        public const string GameLanguage = "game_lng";
        public const string Grind = "grind";
        public const string StarBooster = "starbooster";
        public const string BoostRemain = "boost_remain";
        public const string Compass = "compass";
        public const string TapsMissed = "t_missed";
        public const string GDPRGameExperience = "gdpr_exp";
        public const string GDPRAdExperience = "gdpr_ad";
        public const string ResetAt = "reset_at";
        public const string TimeUsed = "time_used";
        public const string Tries = "tries";
        /// <summary>
        /// Same value as TimeLimitedEvent.EventType, so either constant produces event_type.
        /// </summary>
        public const string EventType = "event_type";
        public const string STDTier = "std_tier";
        public const string PersonalisationSegments = "pers_segments";
        public const string IslandId = "island_id";

        // Specialized Keys
        public static class Adjust
        {
            /// <summary>
            /// Adjust has no TrackingId counterpart, and this is its only key.
            /// </summary>
            public const string AmazonAdId = "aadid";
        }

        /// <summary>
        /// 14 nested classes, this one among them, define UserAction as the same value,
        /// user_action, so the enclosing class never changes the string. LicenseTermsPopup uses
        /// Action, with the value action, instead.
        /// </summary>
        public static class Aviary
        {
            public const string UserAction = "user_action";
            public const string BirdID = "bird_id";
            public const string BirdName = "bird_name";
        }

        /// <summary>
        /// Season here is the plain value season, which is also TrackingId.Season. Timer is timer,
        /// the same as Purchase.Timer, and Step is step, shared with PayFunnel, RateFilter and
        /// VisitFriends.
        /// </summary>
        public static class BuildingStep
        {
            public const string ItemId = "itemid";
            public const string Step = "step";
            public const string SType = "stype";
            public const string SpdUp = "spd_up";
            public const string Timer = "timer";
            public const string Season = "season";
        }

        /// <summary>
        /// All eight values are unique in TrackingKeys. TaskId and TaskUId differ by one letter in
        /// name and in value (task_id, task_uid).
        /// </summary>
        public static class Challenges
        {
            public const string ChallengeId = "chall_id";
            public const string TaskId = "task_id";
            public const string TaskUId = "task_uid";
            public const string Difficulty = "difficulty";
            public const string Overflow = "overflow";
            public const string TaskProgress = "task_prog";
            public const string TaskRequirement = "task_req";
            public const string ChallengeProgress = "chall_prog";
        }

        /// <summary>
        /// SubType here is subtype1, not st1 or stype. ItemId is item_id with an underscore, where
        /// BuildingStep, Income and Purchase use itemid. Quantity is quantity, while Income,
        /// Purchase and Starboost use qty.
        /// </summary>
        public static class DailyLoginBonus
        {
            public const string UserAction = "user_action";
            public const string SubType = "subtype1";
            public const string ItemId = "item_id";
            public const string ItemType = "item_type";
            public const string Quantity = "quantity";
        }

        /// <summary>
        /// Message maps to msg and Time maps to exec_time, so the name does not predict the value.
        /// SType, SType2 and SType3 give stype, stype2 and stype3, the same values found in Income
        /// and Purchase.
        /// </summary>
        public static class DeveloperLogs
        {
            public const string Message = "msg";
            public const string Severity = "severity";
            public const string Time = "exec_time";
            public const string FileSize = "fsize";
            public const string SType = "stype";
            public const string SType2 = "stype2";
            public const string SType3 = "stype3";
        }

        /// <summary>
        /// EI1 and EI2 become the lowercase values ei1 and ei2. VideoId is vidid, the same value as
        /// Landmark.VideoId and VideoAds.VideoId.
        /// </summary>
        public static class EnergyDiscount
        {
            public const string UserAction = "user_action";
            public const string EI1 = "ei1";
            public const string EI2 = "ei2";
            public const string VideoId = "vidid";
        }

        /// <summary>
        /// FbAction and Source carry an fb_ prefix in their values (fb_action, fb_source), while
        /// every other Source key in TrackingKeys is plain source. E1 is e1, as in Landmark,
        /// Purchase and StarBoxInfo.
        /// </summary>
        public static class Facebook
        {
            public const string FbAction = "fb_action";
            public const string Source = "fb_source";
            public const string E1 = "e1";
        }

        /// <summary>
        /// Key is funnel, the same string as RateFilter.Funnel and VisitFriends.Funnel. No
        /// TrackingId member is named Funnel.
        /// </summary>
        public static class Funnel
        {
            public const string Key = "funnel";
            public const string Op = "op";
            public const string StepD = "step_d";
            public const string StepN = "step_n";
        }

        /// <summary>
        /// SType to SType5 give stype to stype5, the longest such run here. Currency and Qty share
        /// their values with Purchase.Currency and Purchase.Qty, and Package is package, as in
        /// Payment.
        /// </summary>
        public static class Income
        {
            public const string Currency = "currency";
            public const string Qty = "qty";
            public const string SType = "stype";
            public const string SType2 = "stype2";
            public const string SType3 = "stype3";
            public const string SType4 = "stype4";
            public const string SType5 = "stype5";
            public const string ItemId = "itemid";
            public const string Package = "package";
            public const string Rarity = "rarity";
        }

        /// <summary>
        /// Every name begins with Tiles, but the values drop it: TilesUsedByShrubs is just shrubs
        /// and TilesAvailable is just available.
        /// </summary>
        public static class IslandSpace
        {
            public const string TilesIsland = "island";
            public const string TilesUnlocked = "unlocked";
            public const string TilesUsed = "used";
            public const string TilesUsedByShrubs = "shrubs";
            public const string TilesUsedByObstacles = "obstacles";
            public const string TilesUsedByClouds = "clouds";
            public const string TilesAvailable = "available";
        }

        public static class Journal
        {
            public const string UserAction = "user_action";
        }

        /// <summary>
        /// St1 and St2 give st1 and st2, the same values as the common Subtype1 and Subtype2. E1 to
        /// E3 repeat Purchase's e1 to e3.
        /// </summary>
        public static class Landmark
        {
            public const string UserAction = "user_action";
            public const string E1 = "e1";
            public const string E2 = "e2";
            public const string E3 = "e3";
            public const string St1 = "st1";
            public const string St2 = "st2";
            public const string VideoId = "vidid";
        }

        /// <summary>
        /// JLevel is jlevel, a different string from the common Jlvl key, jlvl.
        /// </summary>
        public static class LevelUp
        {
            public const string JLevel = "jlevel";
        }

        /// <summary>
        /// Action is action, where most classes use UserAction with user_action. Version is
        /// ltp_version, while SeasonalItems.Version is se_version.
        /// </summary>
        public static class LicenseTermsPopup
        {
            public const string Action = "action";
            public const string Version = "ltp_version";
        }

        /// <summary>
        /// PackageId and OfferId repeat Payment's package_id and offer_id. Segment is segment,
        /// distinct from the common PersonalisationSegments value, pers_segments.
        /// </summary>
        public static class LifeCycleSale
        {
            public const string UserAction = "user_action";
            public const string TimeRemaining = "time_remaining";
            public const string Urgency = "urgency";
            public const string PackageId = "package_id";
            public const string OfferId = "offer_id";
            public const string Highlight = "highlight";
            public const string Segment = "segment";
        }

        /// <summary>
        /// MessageId and MessageName map to the bare values id and name. Amount is amount, not the
        /// qty or quantity used elsewhere, and SType is stype.
        /// </summary>
        public static class Mailbox
        {
            public const string NewMessages = "new_msgs";
            public const string MessageType = "msg_type";
            public const string MessageId = "id";
            public const string MessageName = "name";
            public const string Reward = "reward";
            public const string Amount = "amount";
            public const string SType = "stype";
        }

        /// <summary>
        /// NewId and OldId produce new_sbsuserid and old_sbsuserid. WAction is w_action, not
        /// user_action.
        /// </summary>
        public static class MergeState
        {
            public const string WAction = "w_action";
            public const string E1 = "e1";
            public const string NewId = "new_sbsuserid";
            public const string OldId = "old_sbsuserid";
            public const string Recommended = "rec";
        }

        /// <summary>
        /// Step is step, shared with BuildingStep, RateFilter and VisitFriends. Item is item, the
        /// same as Payment.Item.
        /// </summary>
        public static class PayFunnel
        {
            public const string Step = "step";
            public const string Item = "item";
            public const string TimeL = "time_l";
            public const string Flow = "flow";
            public const string Source = "source";
            public const string SType = "stype";
        }

        /// <summary>
        /// Productid is productId, the only value with an uppercase letter in this file. No
        /// TrackingId member is named Payment, although PaymentDetails and Purchase are.
        /// </summary>
        public static class Payment
        {
            public const string Productid = "productId";
            public const string Package = "package";
            public const string OrderId = "order_id";
            public const string Price = "price";
            public const string PriceCurrencyCode = "price_currency_code";
            public const string PriceMicros = "price_micros";
            public const string PriceInUSD = "price_usd";
            public const string Item = "item";
            public const string Quantity = "quantity";
            public const string ForeignExchangeRate = "fx_rate";
            public const string TaxCountry = "tax_country";
            public const string TaxAmount = "tax_amount";
            public const string PackageId = "package_id";
            public const string OfferId = "offer_id";
        }

        /// <summary>
        /// ShopSource still produces source, and OrderId repeats Payment.OrderId's order_id.
        /// </summary>
        public static class PaymentDetails
        {
            public const string ErrorCode = "ec";
            public const string ErrorMessage = "em";
            public const string OrderId = "order_id";
            public const string ShopSource = "source";
            public const string Subtype1 = "st1";
            public const string StoreErrorCode = "store_err_code";
            public const string StoreErrorMessage = "store_err_msg";
        }

        public static class PlayerProfile
        {
            public const string UserAction = "user_action";
            public const string SubType1 = "subtype1";
            public const string SubType2 = "subtype2";
        }

        /// <summary>
        /// Target is target, the same as VisitFriends.Target, and Timer matches BuildingStep.Timer.
        /// Source is the shared plain source.
        /// </summary>
        public static class Purchase
        {
            public const string SType = "stype";
            public const string SType2 = "stype2";
            public const string SType3 = "stype3";
            public const string ItemId = "itemid";
            public const string Source = "source";
            public const string Currency = "currency";
            public const string Qty = "qty";
            public const string Timer = "timer";
            public const string E1 = "e1";
            public const string E2 = "e2";
            public const string E3 = "e3";
            public const string Target = "target";
        }

        /// <summary>
        /// Funnel, StepIndex and Step have the same values as VisitFriends' Funnel, StepIndex and
        /// Step: funnel, step_index and step.
        /// </summary>
        public static class RateFilter
        {
            public const string Funnel = "funnel";
            public const string StepIndex = "step_index";
            public const string Step = "step";
            public const string E2 = "e2";
        }

        /// <summary>
        /// Only the season fields carry the se_ prefix (se_id, se_start, se_end, se_completed,
        /// se_version). collected and claimed are bare, and collected also equals
        /// TimeLimitedEvent.CurrencyCollected.
        /// </summary>
        public static class SeasonalItems
        {
            // Season Configuration
            public const string SeasonId = "se_id";                     // @SeasonId
            public const string SeasonStart = "se_start";               // @SeasonStart
            public const string SeasonEnd = "se_end";                   // @SeasonEnd
            public const string CurrenciesRequired = "currencies_req";  // @CollectablesNeeded
            public const string CollectedCurrencies = "collected";      // @Collected
            public const string SeasonCompleted = "se_completed";       // @SeasonStatus
            public const string RewardClaimed = "claimed";              // @RewardClaimed

            // Seasonal Catalog
            public const string UserAction = "user_action";             // @UserAction
            public const string ItemId = "item_id";                     // @ItemId
            public const string Version = "se_version";                 // @SeasonVersion
        }

        /// <summary>
        /// LaunchSource is l_source, which differs from the common LSource key, lsource.
        /// </summary>
        public static class SessionStart
        {
            public const string LaunchSource = "l_source";
            public const string NotificationId = "notification_id";
        }

        /// <summary>
        /// Coins, Diamonds and Compasses are plural values (coins, diamonds, compasses), while the
        /// common Compass key is compass.
        /// </summary>
        public static class StarBox
        {
            public const string IType = "itype";
            public const string UserAction = "user_action";
            public const string Coins = "coins";
            public const string Diamonds = "diamonds";
            public const string Compasses = "compasses";
            public const string IsoItem = "iso";
            public const string Counter = "counter";
        }

        /// <summary>
        /// Shares IType (itype) and UserAction (user_action) with StarBox. No TrackingId member is
        /// named StarBoxInfo.
        /// </summary>
        public static class StarBoxInfo
        {
            public const string IType = "itype";
            public const string UserAction = "user_action";
            public const string E1 = "e1";
            public const string E2 = "e2";
        }

        /// <summary>
        /// Qty is qty, as in Income and Purchase.
        /// </summary>
        public static class Starboost
        {
            public const string UserAction = "user_action";
            public const string Qty = "qty";
        }

        /// <summary>
        /// SubType is stype here, while DailyLoginBonus.SubType is subtype1.
        /// </summary>
        public static class Storage
        {
            public const string StoredFlowers = "stored_flowers";
            public const string FlowersDelta = "flowers_delta";
            public const string ItemId = "item_id";
            public const string GestureType = "gesture_type";
            public const string Source = "source";
            public const string SubType = "stype";
        }

        /// <summary>
        /// EventType equals the common EventType, event_type. CurrencyReq is currency_req, while
        /// SeasonalItems.CurrenciesRequired is currencies_req.
        /// </summary>
        public static class TimeLimitedEvent
        {
            // RequestEvent
            public const string UserAction = "user_action";             // @UserAction
            public const string EventType = "event_type";               // @EventType
            public const string EventVariant = "event_variant";         // @EventVariant
            public const string EventSubType = "event_subtype";         // @EventSubType
            public const string EventId = "event_id";                   // @EventId

            // RequestAdvent
            public const string ItemId = "item_id";                     // @ItemId
            public const string ItemType = "item_type";                 // @ItemType
            public const string Quantity = "quantity";                  // @Quantity

            // EventStatus
            public const string CurrencyReq = "currency_req";           // @CurrencyReq
            public const string CurrencyCollected = "collected";        // @CurrencyCollected
            public const string EventStatus = "event_status";           // @EventStatus

            // All
            public const string SubType1 = "subtype1";                  // @SubType1
            public const string SubType2 = "subtype2";                  // @SubType2
            public const string SubType3 = "subtype3";                  // @SubType3
            public const string StartInUTC = "ts_start";                // @TimestampStartInUTC
            public const string EndInUTC = "ts_end";                    // @TimestampEndInUTC
        }

        public static class UIUsage
        {
            public const string UserAction = "user_action";
            public const string SType = "stype";
            public const string Source = "source";
            public const string Feature = "feature";
        }

        /// <summary>
        /// SafeDKId is safe_dk_id and AdBlockerActive is ublock. Timeout, Orgn, BackfillAdName and
        /// the two view cap keys appear in no other class.
        /// </summary>
        public static class VideoAds
        {
            public const string CurrentViewCap = "currentviewcap";
            public const string DailyViewCap = "dailyviewcap";
            public const string Orgn = "orgn";
            public const string UserAction = "user_action";
            public const string VideoId = "vidid";
            public const string AdUnitId = "adunitid";
            public const string SafeDKId = "safe_dk_id";
            public const string AdBlockerActive = "ublock";
            public const string Timeout = "timeout";
            public const string Subtype1 = "subtype1";
            public const string BackfillAdName = "backfill";
        }

        /// <summary>
        /// FacebookFriends and PeerGroupFriends share a friends_ prefix, and StampsRequired and
        /// StampsCollected give stamps_req and stamps_col. Funnel, StepIndex and Step match
        /// RateFilter.
        /// </summary>
        public static class VisitFriends
        {
            public const string Source = "source";
            public const string Target = "target";
            public const string FacebookFriends = "friends_fb";
            public const string PeerGroupFriends = "friends_apg";
            public const string Funnel = "funnel";
            public const string StepIndex = "step_index";
            public const string Step = "step";
            public const string StampsRequired = "stamps_req";
            public const string StampsCollected = "stamps_col";
        }
    }


    /// <summary>
    /// Video ad outcome with implicit values Success 0, Failure 1 and Cancelled 2, so reordering
    /// the members changes those numbers.
    /// </summary>
    public enum VideoAdResult
    {
        Success,
        Failure,
        Cancelled
    }

    /// <summary>
    /// Funnel steps numbered 0 to 3 in declaration order, ClearShrub first and PlaceShrub last.
    /// Only their order fixes each number.
    /// </summary>
    public enum VisitFriendsFunnelTrackingStep
    {
        ClearShrub,
        TapOnBoat,
        VisitJack,
        PlaceShrub
    }
}
