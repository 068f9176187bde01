/*
 * Claims the rewards of the mailbox's current message, marks it read and plays a closing sequence
 * chosen by the shape of the reward. Execute tests in order: no rewards, more than one reward
 * (handled as a sale bundle), a single currency, energy, starbox or consumable reward (doobers
 * fly), a single iso reward (item placement), and otherwise logs a warning. Every path calls
 * ClaimRewardAndMarkMessageRead, which claims all rewards, tracks them and marks the message read
 * inside one game-state save. The remaining steps are chained with ContinueWith, so each step
 * starts after the previous one finishes. Sub-commands are passed through InjectionService.Inject
 * before their Execute is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox {
    public class ClaimAndReadMailboxMessageCommand : ICommandAsync {
        /// <summary>
        /// Screen position where doobers start for single doober-type rewards; only
        /// CreateMailboxRewardDooberConfig reads it, and the sale path uses the screen centre
        /// instead.
        /// </summary>
        readonly Vector2 dooberOrigin;

        readonly NLog.Log Log = NLog.Log.Logger<ClaimAndReadMailboxMessageCommand>();

        public ClaimAndReadMailboxMessageCommand(Vector2 dooberOrigin) {
            this.dooberOrigin = dooberOrigin;
        }

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public MailboxController MailboxController { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public MailboxStateService MailboxStateService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public HudViewControllerService HudViewControllerService { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
        [Inject] public MailboxUIController MailboxUIController { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public AudioService AudioService { private get; set; }

        /// <summary>
        /// The order of checks matters: HasAnyReward must run first because the later predicates
        /// read Rewards.Count and SingleReward without null checks, and the sale check must come
        /// before the SingleReward checks so a multi-reward message never reaches them.
        /// </summary>
        public IEnumerator Execute() {
            var message = MailboxController.GetCurrentMessage();
            if(!HasAnyReward(message)) {
                return HandleNoRewardMessage(message);
            }

            if(AreRewardsFromSale(message)) {
                return ClaimSaleRewards(message);
            }

            if(DoesRewardRequireDoobers(message)) {
                return ShowRewardWithDoobers(message);
            }

            if(IsRewardAnIsoItem(message)) {
                return PlaceIsoItem(message);
            }

            return HandleUnsupportedReward(message);
        }

        /// <summary>
        /// A null reward list and an empty one both count as no reward.
        /// </summary>
        bool HasAnyReward(MailboxMessage message) {
            return message.Rewards != null && message.Rewards.Count > 0;
        }

        /// <summary>
        /// Any message with two or more rewards is treated as a sale, whatever the reward types;
        /// this is only meaningful after HasAnyReward has passed.
        /// </summary>
        bool AreRewardsFromSale(MailboxMessage message) {
            return message.Rewards.Count > 1;
        }

        /// <summary>
        /// With no rewards, the claim step only marks the message read and tracks it; resolving the
        /// envelope waits until the close attempt has finished.
        /// </summary>
        IEnumerator HandleNoRewardMessage(MailboxMessage message) {
            ClaimRewardAndMarkMessageRead(message);
            return InjectionService.Inject(new AttemptCloseMailboxCommand(false)).Execute().ContinueWith(() => {
                return InjectionService.Inject(new MailboxResolveEnvelopeCommand(message)).Execute();
            });
        }

        IEnumerator ClaimSaleRewards(MailboxMessage message) {
            // Sale doobers start from the screen centre; on a 1920x1080 screen that is (960, 540).
            var dooberScreenPos = new Vector2(Screen.width, Screen.height) * 0.5f;

            // The mailbox closes first, then there is a half-second wait, then the claim, and last
            // the reward-claimed sequence drawn at the mailbox canvas sorting order.
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(() => InjectionService.Inject(new AttemptCloseMailboxCommand(true)).Execute())
                             .ContinueWith(() => AwaitConstants.WaitHalfSecond)
                             .ContinueWith(() => {
                                 ClaimRewardAndMarkMessageRead(message);
                             })
                             .ContinueWith(() => InjectionService.Inject(new ShowRewardClaimedSequenceCommand(message.Rewards, dooberScreenPos, MailboxUIController.SceneRoot.Canvas.sortingOrder)).Execute());
        }

        /// <summary>
        /// HUD updates are paused before the claim and resume only after the doobers have flown and
        /// UpdateAllResources(true) has run, so the HUD does not show the new amounts before the
        /// animation. StartClaimingReward and FinishClaimingReward bracket the whole sequence.
        /// </summary>
        IEnumerator ShowRewardWithDoobers(MailboxMessage message) {
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(()  => MailboxUIController.FadeOutTextCanvas())
                             .ContinueWith(()  => MailboxController.StartClaimingReward(message))
                             .ContinueWith(()  => HudViewControllerService.PreventUpdates())
                             .ContinueWith(()  => ClaimRewardAndMarkMessageRead(message))
                             .ContinueWith(()  => HudController.Display(HudGroupType.Mailbox).Await())
                             .ContinueWith(()  => MailboxUIController.FadeOutButtonCanvas())
                             .ContinueWith(()  => InjectionService.Inject(new AttemptCloseMailboxCommand(false)).Execute())
                             .ContinueWith(()  => SpawnDoobersForReward(message.SingleReward.Config))
                             .ContinueWith(()  => HudViewControllerService.UpdateAllResources(true))
                             .ContinueWith(()  => HudViewControllerService.ContinueUpdates())
                             .ContinueWith(()  => InjectionService.Inject(new MailboxResolveEnvelopeCommand(message)).Execute())
                             .ContinueWith(()  => HudController.Hide().Await())
                             .ContinueWith(()  => MailboxController.FinishClaimingReward(message))
                             .ContinueWith(()  => MailboxUIController.FadeInTextCanvas());
        }

        /// <summary>
        /// The reward is claimed before the mailbox closes, then placement starts with the id of
        /// the single reward's config.
        /// </summary>
        IEnumerator PlaceIsoItem(MailboxMessage message) {
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(()  => ClaimRewardAndMarkMessageRead(message))
                             .ContinueWith(()  => InjectionService.Inject(new AttemptCloseMailboxCommand(true)).Execute())
                             .ContinueWith(()  => InjectionService.Inject(new PlaceRewardedIsoItemCommand(message.SingleReward.Config.Id)).Execute());
        }

        IEnumerator HandleUnsupportedReward(MailboxMessage message) {
            // The unsupported reward is still claimed and the message marked read after the
            // warning, so the message does not stay claimable.
            Log.Warn("reward {0} is not fully supported!", message.SingleReward.Config.Type);
            ClaimRewardAndMarkMessageRead(message);
            return InjectionService.Inject(new AttemptCloseMailboxCommand(false)).Execute();
        }

        /// <summary>
        /// The claims, the per-reward income events, the read flag and the claim event all run
        /// inside the same Save callback. The sound plays after Save returns.
        /// </summary>
        void ClaimRewardAndMarkMessageRead(MailboxMessage message) {
            GameStateService.Save(() => {
                foreach(var reward in message.Rewards) {
                    reward.Claim();
                    TrackIncome(message, reward);
                }

                MailboxStateService.SetMessageRead(message);
                TrackMessageClaimReward(message);
            });
            AudioService.PlaySFX(AudioId.photobook_puzzle_done);
        }

        /// <summary>
        /// Reward types that get the flying-doober animation; this reads SingleReward, so it is
        /// only valid for one-reward messages.
        /// </summary>
        bool DoesRewardRequireDoobers(MailboxMessage message) {
            return message.SingleReward.Config.Type == RewardType.Currency
                   || message.SingleReward.Config.Type == RewardType.Energy
                   || message.SingleReward.Config.Type == RewardType.Starbox
                   || message.SingleReward.Config.Type == RewardType.Consumable;
        }

        bool IsRewardAnIsoItem(MailboxMessage message) {
            return message.SingleReward.Config.Type == RewardType.Iso;
        }

        /// <summary>
        /// Doobers fly toward the resource display for the config's resource type.
        /// </summary>
        IEnumerator SpawnDoobersForReward(RewardConfig config) {
            var resourceType = config.GetResourceType();
            var fromConfig   = CreateMailboxRewardDooberConfig(config);
            return InjectionService.Inject(new ResourceDooberFlyCommand(resourceType, fromConfig)).Execute();
        }

        /// <summary>
        /// For example, a config with Amount 50 gives a DooberResource of its resource type with
        /// Amount 50. IgnoresHud is true only for Compass, Masterybox, Starbox and Starboost.
        /// Flourish and input blocking are off.
        /// </summary>
        DooberFlyConfig CreateMailboxRewardDooberConfig(RewardConfig config) {
            var amount = config.Amount;
            var type   = config.GetResourceType();
            var dooberResource = new DooberResource {
                Type   = type,
                Amount = amount
            };
            return new DooberFlyConfig {
                Direction    = DooberFlyDirection.ToResource,
                Resource     = dooberResource,
                ScreenPos    = dooberOrigin,
                SortingOrder = MailboxUIController.SceneRoot.Canvas.sortingOrder,
                ShowFlourish = false,
                BlockInput   = false,
                IgnoresHud = type == ResourceType.Compass 
                             || type == ResourceType.Masterybox 
                             || type == ResourceType.Starbox 
                             || type == ResourceType.Starboost,
            };
        }

        /// <summary>
        /// Sends a "mailbox" event with user_action reward_claimed. Because it runs after
        /// SetMessageRead in the same callback, new_msgs is the inbox count after the message was
        /// marked read.
        /// </summary>
        void TrackMessageClaimReward(MailboxMessage message) {
            var parameters = message.DefaultTrackingParameters();
            parameters.SafeAdd("user_action", "reward_claimed");
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);
            parameters.SafeAdd("msg_type", message.Config.Type.ToString().ToLower());
            TrackingService.Track("mailbox", parameters);
        }

        /// <summary>
        /// Sends one "income" event per claimed reward, with stype "mailbox" and stype2 set to the
        /// message type in lower case.
        /// </summary>
        void TrackIncome(MailboxMessage message, RewardController rewardController) {
            var parameters = rewardController.DefaultTrackingParameters();
            parameters.SafeAdd("stype", "mailbox");
            parameters.SafeAdd("stype2", message.Config.Type.ToString().ToLower());
            TrackingService.Track("income", parameters);
        }
    }
}
