/*
 * Claims the rewards of the current mailbox message and plays a presentation that Execute chooses.
 * A message with several rewards goes to the sale flow. A single currency, energy or starbox
 * reward flies doobers from the constructor's screen origin, an iso reward enters storage
 * placement, and anything else is claimed with only a warning. Every path claims through
 * ClaimRewardAndMarkMessageRead, which saves game state, marks story and admin messages read and
 * tracks income. The flows are chained coroutines, so each step starts only after the previous one
 * finishes.
 */
using System;
using System.Collections;

using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using Alsanor.Core.Utilities;
using strange.extensions.injector.api;
using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
	public class ClaimMailboxRewardCommand : ICommandAsync
	{
		[Inject] public InjectionFactory InjectionFactory { private get; set; }
		[Inject] public UICameraService UICameraService { private get; set; }
		[Inject] public MailboxController MailboxController { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }
		[Inject] public MailboxStateService MailboxStateService { private get; set; }
		[Inject] public HudController HudController { private get; set; }
		[Inject] public HudViewControllerService HudViewControllerService { private get; set; }
		[Inject] public IslandIsometryController IslandIsometryController {private get; set;}
		[Inject] public MailboxUIController MailboxUIController {private get; set;}
		[Inject] public ITrackingService TrackingService {private get; set;}
		[Inject] public AudioService AudioService { private get; set; }

		/// <summary>
		/// Screen position where reward doobers start flying; read only when the doober config is
		/// built.
		/// </summary>
		readonly Vector2 dooberOrigin;

		public ClaimMailboxRewardCommand(Vector2 dooberOrigin)
		{
			this.dooberOrigin = dooberOrigin;
		}

		public IEnumerator Execute()
		{
			MailboxMessage message = MailboxController.GetCurrentMessage();

			// The sale check runs first, so a message with two currency rewards takes the sale
			// path; only single-reward messages reach the type checks.
			if (AreRewardsFromSale(message))
			{
				return ClaimSaleRewards(message);
			}
			else if (DoesRewardRequireDoobers(message))
			{
				return ShowRewardWithDoobers(message);
			}
			else if (IsRewardAnIsoItem(message))
			{
				return PlaceIsoItem(message);
			}
			else
			{
				return HandleUnsupportedReward(message);
			}
		}

		bool AreRewardsFromSale(MailboxMessage message)
		{
			return message.Rewards.Count > 1;
		}

		IEnumerator ClaimSaleRewards(MailboxMessage message)
		{
			// The mailbox closes and half a second passes before claiming; the sale rewards
			// command then gets the mailbox canvas sorting order for layering.
			return
				Coroutines.Coroutines.Empty()
					.ContinueWith(() => { return InjectionFactory.Create<AttemptCloseMailboxCommand>(true).Execute(); })
					.ContinueWith(() => { return AwaitConstants.WaitHalfSecond; })
					.ContinueWith(() => { return ClaimRewardAndMarkMessageRead(message); })
					.ContinueWith(() => { return InjectionFactory.Create<ClaimSaleRewardsCommand>(message.Rewards, MailboxUIController.SceneRoot.Canvas.sortingOrder).Execute(); });
		}

		IEnumerator ShowRewardWithDoobers(MailboxMessage message)
		{
			// Rewards are claimed while HUD resource updates are paused, and resources refresh
			// only after the doobers spawn; the mailbox HUD group shows before the mailbox closes
			// and hides after the envelope resolves.
			return
				Coroutines.Coroutines.Empty()
					.ContinueWith(() => MailboxController.StartClaimingReward(message))
					.ContinueWith(() => HudViewControllerService.PreventUpdates())
					.ContinueWith(() => ClaimRewardAndMarkMessageRead(message))
					.ContinueWith<object>(() => HudController.Display(HudGroupType.Mailbox).Await())
					.ContinueWith(() => MailboxUIController.FadeOutButtonCanvas())
					.ContinueWith(() => InjectionFactory.Create<AttemptCloseMailboxCommand>(false).Execute())
					.ContinueWith(() => SpawnDoobersForReward(message.SingleReward.Config))
					.ContinueWith(() => HudViewControllerService.UpdateAllResources(true))
					.ContinueWith(() => HudViewControllerService.ContinueUpdates())
					.ContinueWith(() => ResolveEnvelope(message))
					.ContinueWith<object>(() => HudController.Hide(false).Await())
					.ContinueWith(() => MailboxController.FinishClaimingReward(message));
		}

		IEnumerator ResolveEnvelope(MailboxMessage message)
		{
			// The envelope target is at 96% of screen width and 43% of height, 100 units in front
			// of the UI camera; on a 1920x1080 screen that is pixel (1843.2, 464.4).
			Vector3 envelopeCenter = UICameraService.UICamera.ScreenToWorldPoint (new Vector3(Screen.width * 0.96f, Screen.height * 0.43f, 100)); 
			return MailboxController.ResolveEnvelopeAndRefreshInbox(message, envelopeCenter);
		}

		IEnumerator PlaceIsoItem(MailboxMessage message)
		{
			return
				Coroutines.Coroutines.Empty()
					.ContinueWith(() => ClaimRewardAndMarkMessageRead(message))
					.ContinueWith(() => InjectionFactory.Create<AttemptCloseMailboxCommand>(true).Execute())
					.ContinueWith(() => PlaceIsoItem(message.SingleReward.Config.Id));
		}

		IEnumerator HandleUnsupportedReward(MailboxMessage message)
		{
			Log.Warning("reward {0} is not fully supported!", message.SingleReward.Config.Type);
			// Claim and close run at once here, and an empty coroutine is returned, so the caller
			// waits on nothing.
			ClaimRewardAndMarkMessageRead(message);
			InjectionFactory.Create<AttemptCloseMailboxCommand>(false).Execute();
			return Coroutines.Coroutines.Empty();
		}

		MailboxMessage ClaimRewardAndMarkMessageRead(MailboxMessage message)
		{
			// Claims, the read flag and tracking run inside the callback handed to Save, and the
			// sound plays once Save returns. Returning the message lets this call sit inside
			// ContinueWith chains.
			GameStateService.Save(() =>
			                      {
				foreach (RewardController rewardController in message.Rewards)
				{
					rewardController.Claim();
					TrackIncome(message, rewardController);
				}

				HandleMessageRead(message);
				TrackMessageClaimReward(message);
			});

			AudioService.PlaySFX(AudioId.photobook_puzzle_done);

			return message;
		}

		/// <summary>
		/// Only story and admin messages are marked read; other message types are left as they are.
		/// </summary>
		void HandleMessageRead(MailboxMessage message)
		{
			if (message is MailboxStoryMessage)
			{
				MailboxStateService.SetStoryMessageAsRead(message);
			}
			else if (message is MailboxAdminMessage)
			{
				MailboxStateService.SetAdminMessageAsRead(message as MailboxAdminMessage);
			}
		}

		void PlaceIsoItem(string isoItemId)
		{
			// Placement starts at the grid cell under the center of the iso camera's view.
			IntVector screenCenterGridPosition = Grid.ScreenCenterToGridPosition(IslandIsometryController.SceneRoot.IsoCamera);
			InjectionFactory.Create<EnterStoragePlacementModeCommand>(isoItemId, true, screenCenterGridPosition).Execute();
		}

		bool DoesRewardRequireDoobers(MailboxMessage message)
		{
			// Currency, energy and starbox rewards fly doobers; any other single-reward type falls
			// through to the iso or unsupported checks.
			return message.SingleReward.Config.Type == RewardType.Currency ||
					message.SingleReward.Config.Type == RewardType.Energy ||
					message.SingleReward.Config.Type == RewardType.Starbox;
		}

		bool IsRewardAnIsoItem(MailboxMessage message)
		{
			return message.SingleReward.Config.Type == RewardType.Iso;
		}

		IEnumerator SpawnDoobersForReward(RewardConfig config)
		{
			ResourceType resourceType = config.GetResourceType();
			DooberFlyConfig dooberConfig = CreateMailboxRewardDooberConfig(config);

			return InjectionFactory.Create<ResourceDooberFlyCommand>(resourceType, dooberConfig).Execute();
		}

		DooberFlyConfig CreateMailboxRewardDooberConfig(RewardConfig config)
		{
			int amount = config.Amount;
			ResourceType resourceType = config.GetResourceType();
			var resource = new DooberResource { Type = resourceType, Amount = amount };

			var dooberConfig = new DooberFlyConfig
			{
				Direction = DooberFlyDirection.ToResource,
				Resource = resource,
				ScreenPos = dooberOrigin,
				SortingOrder = MailboxUIController.SceneRoot.Canvas.sortingOrder,
				ShowFlourish = false,
				BlockInput = false,
				IgnoresHud = resourceType == ResourceType.Compass || resourceType == ResourceType.Masterybox ||
					resourceType == ResourceType.Starbox
			};

			return dooberConfig;
		}

		void TrackMessageClaimReward(MailboxMessage message)
		{
			var trackingParams = message.DefaultTrackingParameters();
			trackingParams.SafeAdd(TrackingKeys.UIUsage.UserAction, TrackingValues.Mailbox.RewardClaimed);
			// The inbox count is read after this message was marked read earlier in the same Save
			// callback.
			trackingParams.SafeAdd(TrackingKeys.Mailbox.NewMessages, MailboxStateService.GetInboxMessages().Count);
			trackingParams.SafeAdd(TrackingKeys.Mailbox.MessageType, message.Config.Type.ToString().ToLower());

			TrackingService.Track(TrackingId.Mailbox, trackingParams);

		}

		void TrackIncome(MailboxMessage message, RewardController rewardController)
		{
			// One income event per reward, tagged with the mailbox id and the lower-cased message
			// type.
			var trackingParams = rewardController.DefaultTrackingParameters();
			trackingParams.SafeAdd(TrackingKeys.Income.SType, TrackingId.Mailbox);
			trackingParams.SafeAdd(TrackingKeys.Income.SType2, message.Config.Type.ToString().ToLower());
	
			TrackingService.Track(TrackingId.Income, trackingParams);
		}
	}
}
