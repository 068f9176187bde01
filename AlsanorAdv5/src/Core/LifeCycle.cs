namespace Alsanor.Adv5.Core
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The behaviour (made from StartPrefabs.LifeCyclePrefab) that hands the engine's frame and
    /// application callbacks to whoever listens: the time since the last frame on every Update,
    /// pause and resume, focus, and quitting.
    /// </summary>
    public class LifeCycle : MonoBehaviour
    {
        public event Action<float> Updated;

        /// <summary>
        /// True when the application goes to the background, false when it returns.
        /// </summary>
        public event Action<bool> Paused;

        public event Action<bool> FocusChanged;

        public event Action Quitting;

        private void Update()
        {
            if (Updated != null)
            {
                Updated(Time.deltaTime);
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (Paused != null)
            {
                Paused(paused);
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            if (FocusChanged != null)
            {
                FocusChanged(focus);
            }
        }

        private void OnApplicationQuit()
        {
            if (Quitting != null)
            {
                Quitting();
            }
        }
    }
}
