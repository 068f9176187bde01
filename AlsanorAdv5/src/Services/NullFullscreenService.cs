/*
 * Implements IFullscreenService as never fullscreen and unsupported. Both query methods return
 * false, and the enter, exit and toggle requests only log an info message.
 * OnFullscreenStateChanged is declared but never raised in this class.
 */
using System;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class NullFullscreenService : IFullscreenService
    {
        private readonly Log Log = Log.Logger<NullFullscreenService>();

        public NullFullscreenService()
        {
        }

        public event Action OnFullscreenStateChanged;

        public bool IsFullscreen()
        {
            return false;
        }

        public void EnterFullscreen()
        {
            Log.Info("Fullscreen mode is only supported in WebGL");
        }

        public void ExitFullscreen()
        {
            Log.Info("Fullscreen mode is only supported in WebGL");
        }

        public void ToggleFullscreen()
        {
            Log.Info("Fullscreen mode is only supported in WebGL");
        }

        public bool SupportsFullscreenMode()
        {
            return false;
        }
    }
}
