/*
 * Init keeps only the first config from the given sequence and wraps it as an optional result. A
 * null sequence stores None instead. An empty sequence passes the null from FirstOrDefault to
 * OptionalResult.Create.
 */
namespace Alsanor.Adv5.Services {
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.Coroutines;

    public class DailyLoginBonusConfigService {
        public virtual OptionalResult<DailyLoginBonusConfig> Config { get; private set; }

        public void Init(IEnumerable<DailyLoginBonusConfig> configs) {
            Config = configs == null ? OptionalResult.None : OptionalResult.Create(configs.FirstOrDefault());
        }
    }
}
