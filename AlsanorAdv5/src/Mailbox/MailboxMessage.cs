/*
 * Base mailbox message holding the injected services, state, config, rewards and the envelope and
 * letter texts shown to the player. Init must run first: it stores the state and config, resets
 * Rewards to an empty list and copies the creation date, so subclasses call it before adding
 * rewards or text. Confirming claims the reward by default, through a command that gets the
 * button's screen position. Dismissing does nothing unless a subclass overrides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
	public class MailboxMessage
	{
		[Inject]
		public LocalisationService LocalisationService { protected get; set; }

		[Inject]
		public RewardControllerFactory RewardControllerFactory { protected get; set; }

		[Inject]
		public InjectionService InjectionService { protected get; set; }

		public virtual string Id {
			get { return string.Empty; }
		}
		public DateTime CreatedDate;
		/// <summary>
		/// MinValue means the message has no expiry.
		/// </summary>
		public DateTime ExpiryDate = DateTime.MinValue;
		public MailboxMessageConfig Config { get; protected set; }
        public List<RewardController> Rewards { get; protected set; }

		public RewardController SingleReward
		{
			get
			{
				// Null when there are no rewards.
				return Rewards.FirstOrDefault();
			}
		}
		public virtual MailboxMessageState State { get; private set; }

		public bool IsUnread {
			get { return State.Unread; }
		}

		public string EnvelopeTitleText;
		public string EnvelopeAddressText;
		public string LetterMessageText;
		public string LetterSenderText;
		public string ConfirmButtonText;

		public virtual void Init(MailboxMessageState messageState, MailboxMessageConfig config)
		{
			State = messageState;
			Config = config;
            Rewards = new List<RewardController>();
            CreatedDate = messageState.CreatedDate;
		}

		protected string GetClaimRewardText()
		{
			// Reads SingleReward directly, so it must only be called when at least one reward
			// exists.
			return LocalisationService.GetText("popup.mailbox.button.claim", "amount",
				SingleReward.Amount, "currency", SingleReward.Config.ToTextMeshProIcon().ToFormattedString());			
		}

		public virtual List<MailboxDownloaderAsset> GetDownloadableAssets()
		{
			return new List<MailboxDownloaderAsset>();
		}

		public virtual Dictionary<string, object> DefaultTrackingParameters()
		{
			var parameters = new Dictionary<string, object>();
			var reward = SingleReward;
			// A message without rewards yields an empty parameter set, including no id or name.
			if (reward != null)
			{
				parameters.SafeAdd("id", Id);
				parameters.SafeAdd("name", State.Name);
			    parameters.SafeAdd("msg_type", Config.Type.ToString().ToLower());
				parameters.SafeAdd("reward", reward.Config.Id);
				parameters.SafeAdd("amount", reward.Config.Amount);
			}
			return parameters;
		}

		public virtual string GetOptionalButtonText()
		{
			return string.Empty;
		}

		public virtual IEnumerator OnConfirmCallback(Vector3 confirmButtonPos)
		{
			return ClaimReward(confirmButtonPos);
		}

		private IEnumerator ClaimReward(Vector3 confirmButtonPos)
		{
			// Only the x and y of the button position are passed on.
			return InjectionService.Inject(new ClaimAndReadMailboxMessageCommand(new Vector2(confirmButtonPos.x, confirmButtonPos.y))).Execute();
		}

		public virtual void OnDismissCallback()
		{
		}
	}
}
