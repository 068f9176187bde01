using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.ShrubLoyalty;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Confirms a shrub being placed on the visited friend's island: one shrub per friend and
    /// cooldown, on free tiles, paid (a free shrub costs nothing until the player has placed one).
    /// The shrub stands on the friend's island with the player as its sender, is recorded as the
    /// player's placement for that friend, and goes to the friend as a message, which the
    /// friend's game reads to put it on the friend's own island; it counts as a shrub given, and
    /// with the loyalty card as a stamp (the card's last stamp gives its reward and starts a new
    /// card). When it can't be placed, onFailed
    /// gives the placement's buttons back (after the out-of-currency popup when the player can't
    /// pay).
    /// </summary>
    public class TryPlaceShrubCommand : ICommand
    {
        private readonly IsoItemState isoItem;
        private readonly Action onFailed;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public MessageQueueService MessageQueueService { private get; set; }
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public SelectionViewController SelectionViewController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public AccomplishmentsStateService AccomplishmentsStateService { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }
        [Inject] public VisitFriendsConfigService VisitFriendsConfigService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }

        public TryPlaceShrubCommand(IsoItemState isoItem, Action onFailed)
        {
            this.isoItem = isoItem;
            this.onFailed = onFailed;
        }

        public void Execute()
        {
            if (!VisitFriendsStateService.CanPlaceForFriend() || !GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem))
            {
                onFailed();
                return;
            }

            var cost = IsFree() ? CostConfig.Empty : isoItem.Config.Cost;
            if (!CurrencyStateService.CanBuy(cost))
            {
                InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(CurrencyStateService.GetMissingCurrency(cost), null,
                    OutOfCurrencyFunnelSource.ConfirmShrubPlacement, HudGroupType.Undefined, onFailed)).Execute();
                return;
            }

            var friendSbsId = VisitFriendsStateService.FriendSbsId;
            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(cost);
                isoItem.Origin = isoItem.TempPosition;
                isoItem.Level = 1;
                isoItem.PlacedTime = Scheduler.UtcNow;
                isoItem.SenderId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
                VisitFriendsStateService.AddShrubPlacementForFriend(isoItem);
                AccomplishmentsStateService.IncrementGiftedShrubsCount();
            });
            GridMap.Place(isoItem);
            var island = SceneLoader.GetLoadedController<FriendsIslandController>();
            if (island != null && !island.IsoItems.Contains(isoItem))
            {
                island.IsoItems.Add(isoItem);
            }
            Deselect();

            var me = SocialFriendsService.GetMeUser();
            MessageQueueService.Push(friendSbsId, MessageQueueConstants.VisitFriendsQueue, new VisitFriendMessageContent
            {
                Name = me != null ? me.GetName() : string.Empty,
                Id = isoItem.Id,
                X = isoItem.Origin.X,
                Y = isoItem.Origin.Y
            }).StartAndCatch();

            if (FeatureSwitchesConfigService.IsShrubLoyaltyCardEnabled())
            {
                CollectLoyaltyStamp();
            }
        }

        private void CollectLoyaltyStamp()
        {
            var reward = OptionalResult<RewardController>.None;
            GameStateService.Save(() =>
            {
                var rewardConfig = VisitFriendsStateService.State.AddShrubLoyaltyPoint(VisitFriendsConfigService.LoyaltyConfig);
                if (rewardConfig.HasValue)
                {
                    var rewardController = RewardControllerFactory.Create(rewardConfig.Value);
                    rewardController.Claim();
                    reward = OptionalResult.Create(rewardController);
                }
            });
            InjectionService.Inject(new TrackShrubLoyaltyStampCommand(reward)).Execute();
            InjectionService.Inject(new ShowShrubLoyaltyStampCommand(reward)).Execute().StartAndCatch();
        }

        private bool IsFree()
        {
            return isoItem.Config.Shrub != null && isoItem.Config.Shrub.IsFreeShrub && !VisitFriendsStateService.State.PlacedFreeShrub;
        }

        private void Deselect()
        {
            if (!IsoItemInteractionService.IsSelected(isoItem))
            {
                return;
            }
            IsoItemInteractionService.Deselect();
            SelectionViewController.Deselect();
            var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
            if (contextMenu != null)
            {
                contextMenu.HideAll();
            }
        }
    }
}
