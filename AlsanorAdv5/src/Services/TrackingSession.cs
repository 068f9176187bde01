using System;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The play session as tracking sees it: the scene the player started last (adventure or
    /// hidden object) and when, so every later event can name the level it follows.
    /// </summary>
    public class TrackingSession
    {
        [Inject] public Alsanor.Adv5.Core.IScheduler Scheduler { private get; set; }

        /// <summary>
        /// Null until the first scene of this run starts.
        /// </summary>
        public SceneState LastStartedScene { get; private set; }

        public DateTime LastStartedTime { get; private set; }

        public void Start(SceneState scene)
        {
            LastStartedScene = scene;
            LastStartedTime = Scheduler.UtcNow;
        }
    }
}
