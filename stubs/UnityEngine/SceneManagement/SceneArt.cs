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

        // Components that an object of the start scene (the scene's name, then its StartPrefabs field's) carries beside its
        // field's type. Services/SBSErrorAnalyticsLogAppenderBehaviour keeps the error reports' appender "registered with
        // LoggerFactory only while this component is enabled", and no code adds it: Start/UpdateLoggerCommand
        // ("loggerGameObject.gameObject.AddOrReplace<SBSTrackingLogAppenderBehaviour>()") and
        // AdminTool/AppendLoggingAdminCommand add the other appenders to the object made from StartPrefabs' logger prefabs
        // ("public NLogConfig LoggerPrefab;"): the logger prefabs carry it.
        internal static readonly Dictionary<string, string> Components = new Dictionary<string, string>
        {
            ["Start/LoggerPrefab"] = "SBSErrorAnalyticsLogAppenderBehaviour",
            ["Start/LoggerDebugPrefab"] = "SBSErrorAnalyticsLogAppenderBehaviour",
            ["Start/LoggerWebGLPrefab"] = "SBSErrorAnalyticsLogAppenderBehaviour",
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
            // Cafe/ReceivedDrinkViewController.Init: "this.view.TimerTxt.color = this.view.NormalTextColor;", the drink's
            // time left, and UpdateTimeLeft: "view.TimerTxt.DOColor(view.AlertTextColor, 0.5f)" near its expiry: both show.
            ["Bar/ReceivedDrinkPrefab/NormalTextColor"] = Color.white,
            ["Bar/ReceivedDrinkPrefab/AlertTextColor"] = Color.red,
        };

        // An element of a list beyond its blank ones, of the kind of its first, named so that Values reach it.
        internal static readonly Dictionary<string, string> Extra = new Dictionary<string, string>
        {
            // Cafe/CollectHeartsCommand.SpawnHeartDoobers: "Type = heartReward.GetResourceType()" (Tips: ResourceType.Heart)
            // for "new ResourceDooberFlyCommand(resource.Type, doobersFlyConfig)": a doober flies hearts.
            ["DooberUI/Doobers"] = "HeartDoober",
        };

        // Objects that the art gives a polygon collider, a unit square here, as a blank box is.
        internal static readonly HashSet<string> PolygonColliders = new HashSet<string>
        {
            // Tutorial/StartStorageTutorialCommand.ShowCargoShip: "cargoShipView.View.GetComponentInChildren<PolygonCollider2D>().bounds",
            // the view of Island/IslandIsometryEnvironmentIsland1Controller and IslandDefaultController's
            // "controller.Init(SceneRoot.StorageCargoShipView, ...)": the cargo ship's collider, within which a tap goes on.
            "IslandIsometryEnvironmentIsland1/StorageCargoShipView",
            "IslandIsometryEnvironmentIslandDefault/StorageCargoShipView",
        };

        // Buttons whose first child is the art's background, an image.
        internal static readonly HashSet<string> Backgrounds = new HashSet<string>
        {
            // Tutorial/StartStorageTutorialCommand and StorageTutorialController.SelectAndStoreItem: "var storeButtonBg =
            // IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.transform.GetChild(0).gameObject;", highlighted.
            "IslandContextMenu/DecorationsView/StorageButton",
        };

        // The mailbox's stack (Mailbox/AnimatedScrollBehaviourController): each envelope's container is placed by its director,
        // whose time is "this.view.ScrollPos + (pos * this.view.Clip.length)", clamped to the clip; the front envelope's time is
        // "MaxPos = 1.41f" and each next one's 0.19 of the clip (times the scale) later. So the container carries a director of
        // the clip's timeline ("this.view.GetComponentsInChildren<PlayableDirector>()"), holding at its end, and the clip runs
        // past the front: 2.82 s, the front at its middle. The container's prefab is inactive, not one of the stack
        // (AnimatedScrollBinderController.SpawnViewContainer: "containerTransform.gameObject.SetActive(true)").
        // The stacks lie beside their lists, on the scene's root: Mailbox/MailboxController.DisplayInbox hides the list shown
        // ("this.view.gameObject.SetActive(false)", MailboxListController.Hide) before its DisplayWithBounce sets the stack up,
        // whose "GetComponentsInChildren<PlayableDirector>()" finds only directors of active objects.
        internal static readonly HashSet<string> OnRoot = new HashSet<string>
        {
            "Mailbox/MailboxInbox/AnimatedScrollBehaviour",
            "Mailbox/MailboxMemoryBox/AnimatedScrollBehaviour",
        };

        internal static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>
        {
            ["Mailbox/MailboxInbox/AnimatedScrollBehaviour/Clip"] = 2.82f,
            ["Mailbox/MailboxMemoryBox/AnimatedScrollBehaviour/Clip"] = 2.82f,
        };

        internal static readonly Dictionary<string, Playables.PlayableAsset> Timelines = new Dictionary<string, Playables.PlayableAsset>
        {
            ["Mailbox/MailboxInbox/AnimatedScrollBehaviour/ScrollContainerPrefab"] = new StackTimeline(),
            ["Mailbox/MailboxMemoryBox/AnimatedScrollBehaviour/ScrollContainerPrefab"] = new StackTimeline(),
        };

        // The stack's timeline: an envelope at the front's time (held a moment) lies at the stack's front; one later lies behind
        // it, the further the later (a hundred units a second), and one earlier has left the stack upwards, off the screen.
        sealed class StackTimeline : Playables.PlayableAsset
        {
            const double Front = 1.41;

            internal StackTimeline() { duration = 2.82; }

            internal override void Animate(Playables.PlayableDirector director, double time)
            {
                var behind = time > Front + 0.1 ? (float)(time - Front) * 100f : 0f;
                var above = time < Front - 0.05 ? (float)(Front - time) * 4000f : 0f;
                director.transform.localPosition = new Vector3(0f, above, behind);
            }
        }

        internal static string PathOf(GameObject holder, string name)
        {
            var path = name;
            for (var t = holder.transform; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }
    }
}
