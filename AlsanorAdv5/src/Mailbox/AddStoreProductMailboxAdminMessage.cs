/*
 * Builds an admin mailbox message that grants a store product. The product's configured rewards
 * become the message rewards, and the letter names the product in a fixed colour. Init must set
 * Rewards before choosing the button text, because GetClaimButtonText picks a label based on the
 * reward count. The letter attachment prefers the pile sprite of the first iso item reward.
 * Tracking always reports the product id with an amount of 1.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
	public class AddStoreProductMailboxAdminMessage : MailboxAdminMessage
	{
		[Inject]
		public StoreProductConfigService StoreProductConfigService { private get; set; }

		/// <summary>
		/// RGB colour applied to both the amount and the product name in the letter text.
		/// </summary>
		private Color textColour = new Color(0.7882353f, 0.5882353f, 0.24705882f);

		public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
		{
			base.Init(messageState, config);
			Rewards = CreateRewards();
			// The localisation key is the store product id itself.
			var storyProductName = textColour.ToColourisedString(LocalisationService.GetText(State.StoreProductId));
			LetterMessageText = GetTextWithItem("message.admin.{0}.text", textColour.ToColourisedString(1), storyProductName);
			ConfirmButtonText = GetClaimButtonText();
		}

		private List<RewardController> CreateRewards()
		{
			Alsanor.Coroutines.OptionalResult<StoreProductConfig> storeProductConfigOptional = StoreProductConfigService.GetConfig(State.StoreProductId);
			if (storeProductConfigOptional.HasValue)
			{
				var rewards = storeProductConfigOptional.Value.Rewards;
				return rewards.Select(config => RewardControllerFactory.Create(config)).ToList();
			}
			// A product id with no config gives an empty reward list rather than an error.
			return new List<RewardController>();
		}

		private string GetClaimButtonText()
		{
			// One reward shows its own amount and icon. Several rewards use the message-specific
			// button key built from the lower-cased state name.
			if (Rewards.Count <= 1)
			{
				return LocalisationService.GetText("popup.mailbox.button.claim", "amount",
					SingleReward.Amount, "currency", SingleReward.Config.ToTextMeshProIcon().ToFormattedString());
			}
			return LocalisationService.GetText(string.Format("message.admin.{0}.button", State.Name.ToLower()));
		}

		public override IEnumerator<Sprite> GetLetterSpriteAttachment()
		{
			RewardController rewardController = Rewards.FirstOrDefault(it => it is IsoItemRewardController);
			// With no iso item reward, this falls back to the base behaviour, which uses the first
			// reward.
			return rewardController == null ? base.GetLetterSpriteAttachment() : rewardController.GetPileSprite();
		}

		public override Dictionary<string, object> DefaultTrackingParameters()
		{
			var parameters = new Dictionary<string, object>();
			parameters.SafeAdd("id", Id);
			parameters.SafeAdd("reward", State.StoreProductId);
			parameters.SafeAdd("amount", 1);
			return parameters;
		}
	}
}
