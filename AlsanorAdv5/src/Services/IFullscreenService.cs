/*
 * Fullscreen control: query, enter, exit and toggle, a change event and a support check.
 */
using System;

namespace Alsanor.Adv5.Services
{
    public interface IFullscreenService
    {
        bool IsFullscreen();

        void EnterFullscreen();

        void ExitFullscreen();

        void ToggleFullscreen();

        event Action OnFullscreenStateChanged;

        bool SupportsFullscreenMode();
    }
}
