/*
 * Signs the player out of Facebook and SBS, sends a logout tracking event, then hard-reloads the
 * game; the logouts and tracking run synchronously inside Execute, and the returned coroutine is
 * the reload command's own Execute.
 */
using System.Collections;
using System.Collections.Generic;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Services.Identity;

namespace Alsanor.Adv5.Services
{
    public class LogoutFromFacebookAndDeleteUserCommand : ICommandAsync
    {
        [Inject]
        public IFacebookService FacebookService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Execute()
        {
            FacebookService.Logout();
            Alsanor.Services.SBS.Authentication.Logout();
            TrackLogout();
            return InjectionService.Inject(new HardReload.HardReloadCommand()).Execute();
        }

        private void TrackLogout()
        {
            TrackingService.Track("facebook", new Dictionary<string, object> { { "fb_action", "logout" } });
        }
    }
}
