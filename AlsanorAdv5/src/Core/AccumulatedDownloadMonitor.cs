using System.Collections.Generic;
using System.Linq;
using Alsanor.AssetBundles.Monitoring;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// A download monitor for a known set of downloads (bundles, or the names their tasks report
    /// under): it keeps the progress of each and gives their total, so one progress bar can show
    /// them all. Progress reported under other names is passed on to the listeners but not
    /// counted.
    /// </summary>
    public class AccumulatedDownloadMonitor : DownloadMonitor
    {
        private readonly HashSet<string> names;
        private readonly ProgressAccumulator accumulator;

        public AccumulatedDownloadMonitor(IEnumerable<string> names)
        {
            this.names = new HashSet<string>(names ?? Enumerable.Empty<string>());
            accumulator = new ProgressAccumulator(this.names);
            OnProgress += Report;
        }

        public AccumulatedDownloadMonitor(string name) : this(new[] { name })
        {
        }

        /// <summary>
        /// The average progress of all the downloads, from 0 to 1 (1 when there are none).
        /// </summary>
        public float GetTotalProgress()
        {
            return accumulator.Total;
        }

        private void Report(string name, float progress)
        {
            if (name != null && names.Contains(name))
            {
                accumulator.Report(name, progress);
            }
        }
    }
}
