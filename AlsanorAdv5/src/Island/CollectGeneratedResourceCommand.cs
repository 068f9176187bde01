/*
 * Collects the resource an island item has generated up to the scheduler's current UTC time.
 * Landmarks pay out energy and all other categories pay coins. The reward claim, the item's coin
 * collection and any challenge progress run inside one game-state save. Afterwards the command
 * tracks the income and refreshes the tooltips. It then plays feedback: a floating number over the
 * item and doobers flying from the item's screen position toward the resource counter. Execute is
 * virtual, so subclasses can replace this flow.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Island
{
    public class CollectGeneratedResourceCommand : ICommand
    {
        readonly IsoItemState isoItem;

        public CollectGeneratedResourceCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public IslandTooltipsController IslandTooltipsController { private get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        public virtual void Execute()
        {
            //Reward
            var coins = isoItem.GetCurrentGeneratedCoins(Scheduler.UtcNow);
            // For a Landmark the reward is type Energy with id "energy". For any other category it
            // is type Currency with id "coins". Both ids are the lowercased enum names.
            var reward = new RewardConfig
                             {
                                 Amount = coins.Amount,
                                 Id = isoItem.Config.Category == IsoItemCategory.Landmark ? RewardType.Energy.ToString().ToLower() : CurrencyType.Coins.ToString().ToLower(),
                                 Type = isoItem.Config.Category == IsoItemCategory.Landmark ? RewardType.Energy : RewardType.Currency
                             };
            // The controller is created outside the save so the same instance can be claimed
            // inside it and used for tracking afterwards.
            var rewardController = RewardControllerFactory.Create(reward);

            GameStateService.Save(() =>
            {
                rewardController.Claim();

                // The item's coin collection is recorded after the reward is claimed, within the
                // same save.
                IsoItemStateService.CollectCoins(isoItem);

                // Only the estate item advances the EarnCoinsFromEstate challenge task, and it
                // advances by the full reward amount.
                if (isoItem.Id == FunnelConstants.EstateId)
                {
                    ChallengesStateService.ProgressTask(ChallengeTaskId.EarnCoinsFromEstate, reward.Amount);
                }
            });
            // Tracking runs only after the save block has finished.
            TrackIncome(rewardController);
            IslandTooltipsController.Refresh();

            //Animated number
            var resource = new DooberResource { Amount = reward.Amount, Type = isoItem.Config.Category == IsoItemCategory.Landmark ? ResourceType.Energy : ResourceType.Coin };
            // The floating number uses the same energy-or-coin choice as the reward, and the same
            // amount.
            ShowFloatingNumber(resource);

            // Doobers
            var from = GetItemCenterScreenPosition();
            // The doobers use the island UI canvas sorting order so they render on that layer.
            // With BlockInput set to false, the player can keep interacting while they fly.
            var flyConfig = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = from,
                SortingOrder = IslandUIController.SceneRoot.Canvas.sortingOrder,
                ShowFlourish = true,
                BlockInput = false
            };
            // The fly command's Execute is started as a coroutine through StartAndCatch and is not
            // waited on, so this method returns before the animation finishes.
            CoroutinesExtension.StartAndCatch(InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, flyConfig)).Execute());
        }

        Vector2 GetItemCenterScreenPosition()
        {
            // This is the world-space centre of the item's view.
            var worldPosition = IsoItemViewControllerService.GetViewController(this.isoItem).GetViewCenterPosition();

            // Coin counter is rendered in screenspace overlay
            var itemPosition = IslandIsometryController.SceneRoot.IsoCamera.WorldToScreenPoint(worldPosition);

            // WorldToScreenPoint returns a Vector3, which Unity implicitly converts to the Vector2
            // return type, dropping the depth component.
            return itemPosition;
        }

        void ShowFloatingNumber(DooberResource coins)
        {
            // The single resource is wrapped in a list because ShowFloatingNumberCommand takes a
            // list of resources.
            var resourceList = new List<DooberResource>
                                   {
                                       coins
                                   };
            InjectionService.Inject(new ShowFloatingNumberCommand(resourceList, isoItem)).Execute();
        }

        void TrackIncome(RewardController reward)
        {
            // The parameters start from the reward's default tracking parameters. Fixed source
            // tags, the lowercased item category and the item id are then added before the
            // "income" event is sent.
            var parameters = reward.DefaultTrackingParameters();
            parameters["stype"] = "iso";
            parameters["stype2"] = "collect";
            parameters["stype3"] = isoItem.Config.Category.ToString().ToLower();
            parameters["itemid"] = isoItem.Id;

            TrackingService.Track("income", parameters);
        }
    }
}
