/*
 * Takes the UserState and its current island from the game state, then calls each state service's
 * Init, in a fixed order, with its part of the state. Most services get only their own part.
 * FlowerStateService and IsoItemStateService also get the current island, SceneStateService gets
 * the whole user state, and MetaStateService gets MetaState from the game state itself. The order
 * matters in two places: the scenes before the items, and the config services before the tip shop.
 * GameStateService is used only to wrap the tip shop's Init.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Hands each part of the loaded (and migrated) game state to the service that owns it. From
    /// then on the services read and change the state, and GameStateService saves it. (The
    /// mailbox state service joins here once its file builds.)
    /// </summary>
    public class InitStateServicesCommand : ICommand
    {
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public MetaStateService MetaStateService { private get; set; }
        [Inject] public TimeTravelStateService TimeTravelStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public EnergyStateService EnergyStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }
        [Inject] public CacheStateService CacheStateService { private get; set; }
        [Inject] public SalesStateService SalesStateService { private get; set; }
        [Inject] public HolidaySalesStateService HolidaySalesStateService { private get; set; }
        [Inject] public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }
        [Inject] public IslandStateService IslandStateService { private get; set; }
        [Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }
        [Inject] public AviaryStateService AviaryStateService { private get; set; }
        [Inject] public SettingsStateService SettingsStateService { private get; set; }
        [Inject] public StarBoostStateService StarBoostStateService { private get; set; }
        [Inject] public AccomplishmentsStateService AccomplishmentsStateService { private get; set; }
        [Inject] public MaterialStateService MaterialStateService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject] public StarBoxStateService StarBoxStateService { private get; set; }
        [Inject] public PhotobookStateService PhotobookStateService { private get; set; }
        [Inject] public SocialStateService SocialStateService { private get; set; }
        [Inject] public PaymentStateService PaymentStateService { private get; set; }
        [Inject] public DailyLoginBonusStateService DailyLoginBonusStateService { private get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }
        [Inject] public MailboxStateService MailboxStateService { private get; set; }
        [Inject] public MessageQueueService MessageQueueService { private get; set; }
        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }
        [Inject] public TipShopStateService TipShopStateService { private get; set; }
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }
        [Inject] public SpotTheDifference.SpotTheDifferenceStateService SpotTheDifferenceStateService { private get; set; }

        /// <summary>
        /// The loaded state whose parts are handed out; set once by the constructor.
        /// </summary>
        private readonly GameState gameState;

        public InitStateServicesCommand(GameState gameState)
        {
            // Not checked for null; Execute reads UserState first, so a null state fails there
            // before any service is given anything.
            this.gameState = gameState;
        }

        public void Execute()
        {
            var user = gameState.UserState;
            // Read once, before any Init, so flowers and iso items both get the same island
            // object.
            var island = user.IslandState.CurrentIsland;

            // MetaState sits on the game state itself, beside UserState, not inside it.
            MetaStateService.Init(gameState.MetaState);
            TimeTravelStateService.Init(user.TimeTravelState);
            CurrencyStateService.Init(user.Currency);
            EnergyStateService.Init(user.EnergyState);
            FlowerStateService.Init(user.FlowerState, island);
            TutorialStateService.Init(user.Tutorial);
            CacheStateService.Init(user.CacheState);
            IslandStateService.Init(user.IslandState);
            // Scenes come before the items, whose landmarks ask the scenes whether they are unlocked.
            SceneStateService.Init(user);
            // Runs after SceneStateService.Init for the reason given above, and gets the current
            // island as well.
            IsoItemStateService.Init(user.IsoItemState, island);
            StorageStateService.Init(user.Storage);
            SalesStateService.Init(user.SalesState);
            HolidaySalesStateService.Init(user.HolidaySalesState);
            LifeCycleSaleStateService.Init(user.LifeCycleSaleState);
            PlayerProfileStateService.Init(user.PlayerProfileState);
            AviaryStateService.Init(user.AviaryState);
            SettingsStateService.Init(user.SettingsState);
            StarBoostStateService.Init(user.StarBoostState);
            AccomplishmentsStateService.Init(user.AccomplishmentsState);
            MaterialStateService.Init(user.Materials);
            SeasonalStateService.Init(user.SeasonalState);
            StarBoxStateService.Init(user.StarBoxState);
            PhotobookStateService.Init(user.PhotobookState);
            SocialStateService.Init(user.SocialState);
            PaymentStateService.Init(user.Payment);
            DailyLoginBonusStateService.Init(user.DailyLoginBonusState);
            VisitFriendsStateService.Init(user.VisitFriendsState);
            MailboxStateService.Init(user.MailboxState);
            MessageQueueService.Init(user.MessageQueueState);
            ChallengesStateService.Init(user.ChallengesState);
            // The tip shop seeds its energy per drink from the cafe config, so the config services
            // must have run before; the seed is a change of the state.
            GameStateService.ManipulateGameState(() => TipShopStateService.Init(user.TipShopState));
            BarStateService.Init(user.BarState);
            TimeLimitedEventStateService.Init(user.TimeLimitedEventState);
            SpotTheDifferenceStateService.Init(user.SpotTheDifferenceState);
        }
    }
}
