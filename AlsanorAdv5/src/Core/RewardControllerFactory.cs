/*
 * Maps the Type of each RewardConfig to a new reward controller, passes it through
 * InjectionService.Inject, and calls that controller's Init with the arguments it needs. The array
 * overload applies the same mapping to every config in order and returns an empty array for null.
 * Every path returns a controller and none returns null.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Makes the RewardController for a reward config by its type, injected and initialised, so
    /// callers show and claim any reward alike. Types without a controller here (Invalid, Next,
    /// and for now Drink, whose controller is not in the build yet) get a
    /// NullRewardController, which changes nothing.
    /// </summary>
    public class RewardControllerFactory
    {
        /// <summary>
        /// Both services are set by injection before Create is called.
        /// </summary>
        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public PhotobookStateService PhotobookStateService { private get; set; }

        public RewardController[] Create(IEnumerable<RewardConfig> configs)
        {
            return configs == null ? new RewardController[0] : configs.Select(Create).ToArray();
        }

        public RewardController Create(RewardConfig config)
        {
            switch (config.Type)
            {
                case RewardType.Currency:
                {
                    // Every branch injects the new controller before calling Init, then returns
                    // the instance that Inject handed back.
                    var controller = InjectionService.Inject(new CurrencyRewardController());
                    controller.Init(config, config.Id, config.GetCurrencyType(), config.Amount);
                    return controller;
                }
                case RewardType.Energy:
                // Energy and Energyrefill share one controller type, given the config's amount.
                case RewardType.Energyrefill:
                {
                    var controller = InjectionService.Inject(new EnergyRewardController());
                    controller.Init(config, config.Id, config.Amount);
                    return controller;
                }
                case RewardType.Material:
                {
                    var controller = InjectionService.Inject(new MaterialRewardController());
                    // Material rewards pass the config's rarity where currency rewards pass a
                    // currency type.
                    controller.Init(config, config.Id, config.GetMaterialRarity(), config.Amount);
                    return controller;
                }
                case RewardType.Charactercard:
                {
                    // A card always belongs to the photo being collected; without one there is
                    // nothing to grant.
                    var photo = PhotobookStateService.GetCurrentPhoto();
                    // With no current photo the card has no index to compute, so the switch is
                    // left for the null controller below.
                    if (!photo.HasValue)
                    {
                        break;
                    }

                    var controller = InjectionService.Inject(new CharacterCardRewardController());
                    // The card index is CardsRequired minus GetMaximumDroppingCards(): with 5 and
                    // 2 the index is 3.
                    int cardIndex = photo.Value.CardsRequired - PhotobookStateService.GetMaximumDroppingCards();
                    controller.Init(config, photo.Value, cardIndex);
                    return controller;
                }
                case RewardType.Consumable:
                {
                    var controller = InjectionService.Inject(new ConsumableRewardController());
                    controller.Init(config, config.Id);
                    return controller;
                }
                case RewardType.Starbox:
                {
                    var controller = InjectionService.Inject(new StarboxRewardController());
                    controller.Init(config);
                    return controller;
                }
                case RewardType.Iso:
                {
                    var controller = InjectionService.Inject(new IsoItemRewardController());
                    controller.Init(config, config.Id);
                    return controller;
                }
                case RewardType.Drink:
                {
                    // Drink, like Drinkupgrade and Avatar, is initialised from the config alone.
                    var controller = InjectionService.Inject(new DrinkRewardController());
                    controller.Init(config);
                    return controller;
                }
                case RewardType.Drinkupgrade:
                {
                    var controller = InjectionService.Inject(new DrinkUpgradeRewardController());
                    controller.Init(config);
                    return controller;
                }
                case RewardType.Avatar:
                {
                    var controller = InjectionService.Inject(new AvatarRewardController());
                    controller.Init(config);
                    return controller;
                }
            }

            // Reached by every type without a case, such as Invalid and Next, and by a
            // Charactercard with no current photo; it still receives the config, id and amount.
            var nullController = InjectionService.Inject(new NullRewardController());
            nullController.Init(config, config.Id, config.Amount);
            return nullController;
        }
    }
}
