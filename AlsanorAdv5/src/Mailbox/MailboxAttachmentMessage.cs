/*
 * Adds reward attachments and downloadable images to mailbox messages. The attachment sprite,
 * title and value all look only at the first reward. The title and flower value are filled only
 * when that reward is an iso item, and are empty otherwise. Downloads always include the shared
 * mailbox asset, plus a custom image when the notification config names one.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
	public abstract class MailboxAttachmentMessage : MailboxMessage
	{
        [Inject]
        public IsoItemConfigService IsoItemConfigService { protected get; set; }

		public override List<MailboxDownloaderAsset> GetDownloadableAssets()
		{
			var assets = new List<MailboxDownloaderAsset>
			{
				MailboxConstants.GetAlsanorAsset()
			};

			OptionalResult<MailboxDownloaderAsset> messageImageAsset = GetCustomImageAsset();
			if (messageImageAsset.HasValue)
			{
				assets.Add(messageImageAsset.Value);
			}

			return assets;
		}

		public virtual IEnumerator<Sprite> GetLetterSpriteAttachment()
		{
            RewardController reward = Rewards.FirstOrDefault();
            // Returns null, not an empty enumerator, when there are no rewards.
            return reward == null ? null : reward.GetPileSprite();
		}

		public virtual string GetAttachmentTitle()
		{
			RewardController reward = Rewards.FirstOrDefault();
			// An is-check on null is false, so an empty reward list gives an empty title.
			return reward is IsoItemRewardController ? reward.GetSubtitleText() : string.Empty;
		}

		public virtual bool HasAttachment()
		{
			return Rewards.Count > 0;
		}

		public virtual string GetAttachmentValue()
		{
			RewardController reward = Rewards.FirstOrDefault();
			if (reward is IsoItemRewardController)
			{
				// The config is looked up by the reward id. An id with no config falls through to
				// an empty string.
				OptionalResult<IsoItemConfig> isoItemConfigOptional = IsoItemConfigService.GetConfig(reward.Id);
				if (isoItemConfigOptional.HasValue)
				{
				    return LocalisationService.GetText("popup.shop.flowers", "icon_flowers",
				        TextMeshProConstants.Flowers.ToFormattedString(), "amount",
				        isoItemConfigOptional.Value.GetFlowersAddedOnConstruction());
				}
			}
			return string.Empty;
		}

		protected string GetTextWithItem(string keyFormat, string amount, string currency)
		{
			// Example: the format "message.admin.{0}.text" with state name "AddStarboxMailbox"
			// gives the key "message.admin.addstarboxmailbox.text", with amount and currency
			// filled in.
			return LocalisationService.GetText(string.Format(keyFormat, State.Name.ToLower()), "amount",
				amount, "currency", currency);
		}

		protected string GetTextWithItem(string keyFormat, int amount, string currency)
		{
			return LocalisationService.GetText(string.Format(keyFormat, State.Name.ToLower()), "amount",
				amount, "currency", currency);
		}

		public OptionalResult<MailboxDownloaderAsset> GetCustomImageAsset()
		{
			if (Config.NotificationConfig != null
				&& !Config.NotificationConfig.CustomAttachmentImage.IsNullOrEmpty())
			{
				MailboxDownloaderAsset downloadableAsset = new MailboxDownloaderAsset();
				downloadableAsset.BundleName = AssetBundleConstants.MailboxBundleName;
				// The custom image name is inserted into the mailbox asset name format.
				downloadableAsset.AssetName = string.Format(AssetBundleConstants.MailboxCustomImageAssetName, Config.NotificationConfig.CustomAttachmentImage);
				return downloadableAsset;
			}

			return OptionalResult.None;
		}
	}
}
