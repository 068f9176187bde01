
// ReSharper disable once CheckNamespace
namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Read-only facade over the constants section; every accessor dereferences config, so all
    /// throw until Init has been called.
    /// </summary>
    public class ConstantsConfigService
    {
        /// <summary>
        /// Holds the object passed to Init. No accessor caches a value, so a later Init call
        /// changes what every accessor returns from then on.
        /// </summary>
        ConstantsConfig config;

        /// <summary>
        /// Some accessors are virtual so tests or subclasses can override them; the rest are fixed.
        /// </summary>
        public virtual CurrencyContantsConfig CurrencyContantsConfig { get { return config.Currency; } }

        /// <summary>
        /// Returns whatever sub-object the JSON supplied. If the "energy" key is absent this is
        /// null rather than an exception, so callers must check.
        /// </summary>
        public virtual EnergyConstantsConfig EnergyConstantsConfig { get { return config.Energy; } }

        public HintConstantsConfig HintConstantsConfig { get { return config.Hint; } }
        
        public TutorialConstantsConfig TutorialConstantsConfig { get { return config.Tutorial; } }

        public FeedbackConstantsConfig FeedbackConstantsConfig { get { return config.Feedback; } }

        public AlsanorNetworkConstantsConfig AlsanorNetworkConfig { get { return config.AlsanorNetwork; } }

        public APGConstantsConfig AnonymousPeerGroupConfig { get { return config.AnonymousPeerGroup; } }

        public StorageConstantsConfig StorageConstantsConfig { get { return config.StorageConstantsConfig; } }

        public MailboxConstantsConfig MailboxConstantsConfig { get { return config.MailboxConstantsConfig; } }

        public StarBoostConstantsConfig StarBoostConstantsConfig { get { return config.StarBoostConstantsConfig; } }
        
        public ChallengesConstantsConfig ChallengesConstantsConfig { get { return config.ChallengesConstantsConfig; } }

        /// <summary>
        /// Fields of this object keep their initializer fallbacks, such as 30 blocked users, when
        /// the server omits them. The object itself is still null if the "profile" key is missing.
        /// </summary>
        public virtual PlayerProfileConstantsConfig PlayerProfileConstantsConfig { get { return config.PlayerProfileConstantsConfig; } }

        public AnniversaryConstantsConfig AnniversaryConstantsConfig { get { return config.AnniversaryConstantsConfig; } }

        public VideoAdConstantConfig VideoAdConstantConfig { get { return config.VideoAdConstantConfig; } }

        public IsometryConstantConfig IsometryConstantConfig { get { return config.IsometryConstantConfig; } }

        public FacebookConstantsConfig FacebookConstantsConfig { get { return config.FacebookConstantsConfig; } }

        public TimeLimitedEventConstantsConfig TimeLimitedEventConstantsConfig { get { return config.TimeLimitedEventConstantsConfig; } }

        public CafeConstantConfig CafeConstantConfig{get{return config.CafeConstantConfig;}}

        /// <summary>
        /// VisitFriendsConfig starts as a new instance inside ConstantsConfig, so it is non-null
        /// when "visit_friends" is absent, unless the JSON sets it to null explicitly.
        /// </summary>
        public VisitFriendsConstantsConfig VisitFriendsConfig { get { return config.VisitFriendsConfig; } }

        /// <summary>
        /// Stores the reference without validating it, so passing null leaves the service throwing
        /// on every accessor, as before Init.
        /// </summary>
        public void Init(ConstantsConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Any formula type other than Building falls back to the Cheap constants.
        /// </summary>
        public SpeedupConstantsConfig.FormulaConstants GetSpeedupCostFormulaConstant(SpeedupConstantsConfig.FormulaType formulaType)
        {
            // Building selects Building, and every other value selects Cheap, including an
            // out-of-range cast such as (FormulaType)5. This throws if the "speedup" section is
            // missing, and returns null if the chosen "timer_" key is absent.
            return formulaType == SpeedupConstantsConfig.FormulaType.Building ?
                config.Speedup.Building : config.Speedup.Cheap;
        }
    }
}
