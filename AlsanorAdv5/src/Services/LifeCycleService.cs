using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Hands the engine's life cycle (from the LifeCycle behaviour) to the game: every frame it
    /// updates the registered services (scheduler, back button), and it tells when the app goes
    /// to the background and returns. Back after a long time (HardReloadAfter) with hard reloads
    /// enabled, it asks for a hard reload, so the game restarts with fresh state.
    /// </summary>
    public class LifeCycleService : IDisposable
    {
        public static readonly TimeSpan HardReloadAfter = TimeSpan.FromMinutes(30);

        private readonly NLog.Log Log = NLog.Log.Logger<LifeCycleService>();
        private readonly List<ILifeCycleUpdate> services = new List<ILifeCycleUpdate>();

        private LifeCycle lifeCycle;
        private DateTime? wentToBackground;

        public event Action OnGoToBackground = () => { };
        public event Action OnReturnFromBackground = () => { };
        public event Action OnQuit = () => { };

        /// <summary>
        /// Raised when the app returns from a long stay in the background while hard reloads are
        /// enabled.
        /// </summary>
        public event Action OnHardReloadRequested = () => { };

        public bool IsHardReloadEnabled { get; private set; }

        public void Init(LifeCycle lifeCycle)
        {
            Unsubscribe();
            this.lifeCycle = lifeCycle;
            if (lifeCycle != null)
            {
                lifeCycle.Updated += Update;
                lifeCycle.Paused += OnPaused;
                lifeCycle.Quitting += OnQuitting;
            }
        }

        /// <summary>
        /// The service is updated every frame from now on (once, however often it is registered).
        /// </summary>
        public void RegisterService(ILifeCycleUpdate service)
        {
            if (service != null && !services.Contains(service))
            {
                services.Add(service);
            }
        }

        public void EnableHardReload()
        {
            IsHardReloadEnabled = true;
        }

        public void DisableHardReload()
        {
            IsHardReloadEnabled = false;
        }

        public void Dispose()
        {
            Unsubscribe();
            services.Clear();
            wentToBackground = null;
            IsHardReloadEnabled = false;
        }

        private void Update(float deltaTime)
        {
            foreach (var service in services.ToArray())
            {
                try
                {
                    service.Update(deltaTime);
                }
                catch (Exception e)
                {
                    Log.Error("life cycle update of {0} failed: {1}", service.GetType().Name, e);
                }
            }
        }

        private void OnPaused(bool paused)
        {
            if (paused)
            {
                if (!wentToBackground.HasValue)
                {
                    wentToBackground = DateTime.UtcNow;
                    OnGoToBackground();
                }
                return;
            }

            if (!wentToBackground.HasValue)
            {
                return;
            }

            var away = DateTime.UtcNow - wentToBackground.Value;
            wentToBackground = null;
            OnReturnFromBackground();

            if (IsHardReloadEnabled && away >= HardReloadAfter)
            {
                Log.Info("back after {0}, hard reload", away);
                OnHardReloadRequested();
            }
        }

        private void OnQuitting()
        {
            OnQuit();
        }

        private void Unsubscribe()
        {
            if (lifeCycle != null)
            {
                lifeCycle.Updated -= Update;
                lifeCycle.Paused -= OnPaused;
                lifeCycle.Quitting -= OnQuitting;
            }

            lifeCycle = null;
        }
    }
}
