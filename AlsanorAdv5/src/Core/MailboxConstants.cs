/*
 * Collects the mailbox's localisation key formats, message names, layout numbers and campaign link
 * list, and builds the descriptor for the mailbox character asset. The key formats are
 * string.Format patterns: story keys take a number, while admin and notification keys take an id
 * as given.
 */
using Alsanor.Adv5.Mailbox;

namespace Alsanor.Adv5.Core
{
    public class MailboxConstants
    {
        /// <summary>
        /// The {0:000} pattern zero-pads to at least three digits. Story 7 gives
        /// "message.story.007.text" and story 1234 gives "message.story.1234.text".
        /// </summary>
        public const string StoryMessageText = "message.story.{0:000}.text";
        public const string StoryMessageSender = "message.story.{0:000}.sender";
        public const string StoryMessageTitle = "message.story.{0:000}.title";
        public const string StoryMessageAddress = "message.story.{0:000}.address";

        /// <summary>
        /// Admin and notification keys insert the id without padding, so id "welcome" gives
        /// "message.admin.welcome.text".
        /// </summary>
        public const string AdminMessageText = "message.admin.{0}.text";
        public const string AdminMessageSender = "message.admin.{0}.sender";
        public const string AdminMessageTitle = "message.admin.{0}.title";
        public const string AdminMessageAddress = "message.admin.{0}.address";
        public const string AdminMessageButton = "message.admin.{0}.button";

        public const string NotificationMessageText = "message.notification.{0}.text";
        public const string NotificationMessageSender = "message.notification.{0}.sender";
        public const string NotificationMessageTitle = "message.notification.{0}.title";
        public const string NotificationMessageAddress = "message.notification.{0}.address";
        public const string NotificationMessageButton = "message.notification.{0}.button";

        public const string NewShrubMailboxMessageName = "NewShrub";
        /// <summary>
        /// Unlike NewShrubMailboxMessageName, this is a full localisation key under the
        /// notification prefix.
        /// </summary>
        public const string NewShrubMailboxMessageCancel = "message.notification.newshrub.cancel";
        public const string ClubInvitationCreatedMessageName = "ClubInvitationCreated";

        public static readonly int MaxUnreadStoryMessages = 5;

        public static readonly float CustombackgroundTweenDuration = .3f;

        public static readonly float CharacterReferenceSizeStamp = 170;
        public static readonly float CharacterReferenceSizeLetter = 360;

        public static readonly UnityEngine.Vector2 MailboxTooltipOffset = new UnityEngine.Vector2(50f, 60f);
        public static readonly UnityEngine.Vector3 IsometryItemOffset = new UnityEngine.Vector3(40f, 0f, 0f);

        public const string AlsanorAssetName = "alsanor";
        public const string NotificationChangeName = "ChangeName";
        public const string NotificationFirstPurchase = "FirstPurchase";
        public const string NotificationPurchase = "Purchase";

        /// <summary>
        /// Each of the two link paths is listed with both an http and an https scheme.
        /// </summary>
        public static readonly string[] CampaignInternalLinks = new string[]
        {
            "http://applinks.tracker.example/jj",
            "https://applinks.tracker.example/jj",
            "http://applinks.tracker.example/junesjourney",
            "https://applinks.tracker.example/junesjourney"
        };

        /// <summary>
        /// Returns a new MailboxDownloaderAsset on each call, so a caller can change its copy
        /// without affecting others.
        /// </summary>
        public static MailboxDownloaderAsset GetAlsanorAsset()
        {
            MailboxDownloaderAsset asset = new MailboxDownloaderAsset();
            asset.BundleName = AssetBundleConstants.MailboxBundleName;
            // The asset name comes from a format string in AssetBundleConstants, filled with
            // AlsanorAssetName.
            asset.AssetName = string.Format(AssetBundleConstants.MailboxCharacterAssetName, AlsanorAssetName);

            return asset;
        }
    }
}
