using System;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A point of an adventure scene that is reported as reached the first time its step is done,
    /// when the node was marked as a checkpoint.
    /// </summary>
    public class TrackingCheckpoint
    {
        public TrackingCheckpoint(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; private set; }

        public bool IsTriggered { get; private set; }

        public event Action<TrackingCheckpoint> Triggered = delegate { };

        /// <summary>
        /// Only the first trigger of an enabled checkpoint counts.
        /// </summary>
        public void Trigger()
        {
            if (!IsEnabled || IsTriggered)
            {
                return;
            }

            IsTriggered = true;
            Triggered(this);
        }
    }
}
