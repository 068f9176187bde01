// Stands in for the facts of the game's scene art that no generic rule of the scene builder gives: a short table, each
// entry keyed by the path of names of its object in the blank scene (the scene's name, then its fields' names) and naming
// the line of the game's first commit that implies it.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal static class SceneArt
    {
        // Lists of other than the blank five elements.
        internal static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        {
            // LifeCycleSales/LifeCycleSalesPopupController.InitCards: "if (state.PackageConfig.Offers.Length == SceneRoot.Cards.Length)",
            // and Services/LifeCycleSaleStateService: "state.PurchaseCount = new int[3];": three cards.
            ["LifeCycleSalesPopup/Cards"] = 3,
            // TimeAttack/BonusBarViewController.IncreaseBonus: "controller = segmentControllers[CurrentBonus - 1]" up to
            // "CurrentBonus < MaxBonus" (MaxBonus = 7): six segments.
            ["TimeAttackUI/BonusBarView/Segments"] = 6,
        };

        // Parts that the art makes of a kind (a subclass) of their field's type.
        internal static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>
        {
            // Core/ChallengesNotificationBadgeViewController.Display: "((ChallengesNotificationBadgeView) view).IconNew".
            ["IslandUI/ChallengesButton/NotificationBadge"] = "ChallengesNotificationBadgeView",
            // ExtraChallenge/CheckMarkBadgeViewController: "badgeView as CheckMarkBadgeView".
            ["IslandUI/TimeLimitedEventButtonView/NotificationBadge"] = "CheckMarkBadgeView",
            // Store/DiamondsStoreCardViewController.InitIcon: "((SpecialOfferStoreCardView)View).Icon".
            ["StorePopup/StoreListView/DiamondsCard"] = "SpecialOfferStoreCardView",
        };

        // Serialized values that the art sets, by the path of their object and the field's name.
        internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            // Store/StorePopupSource: "Hud", the store opened from the HUD, and Hud/CoinsHudView and DiamondsHudView:
            // "public bool ShowAddButton;": the island's coins and diamonds show their add buttons.
            ["Hud/GroupsIsland/CoinsHud/ShowAddButton"] = true,
            ["Hud/GroupsIsland/DiamondsHud/ShowAddButton"] = true,
            // Store/BuyStoreProductWithDiamondsCommand: "new DooberData(ResourceType.Masterybox, RewardType.Starbox)", which
            // Core/DooberUIController.GetDooberByResourceType finds by name ("item.Name == type.ToString()"): the box doober.
            ["DooberUI/BoxDoober/resourceName"] = "Masterybox",
            ["DooberUI/HeartDoober/resourceName"] = "Heart",
        };

        // An element of a list beyond its blank ones, of the kind of its first, named so that Values reach it.
        internal static readonly Dictionary<string, string> Extra = new Dictionary<string, string>
        {
            // Cafe/CollectHeartsCommand.SpawnHeartDoobers: "Type = heartReward.GetResourceType()" (Tips: ResourceType.Heart)
            // for "new ResourceDooberFlyCommand(resource.Type, doobersFlyConfig)": a doober flies hearts.
            ["DooberUI/Doobers"] = "HeartDoober",
        };

        internal static string PathOf(GameObject holder, string name)
        {
            var path = name;
            for (var t = holder.transform; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }
    }
}
