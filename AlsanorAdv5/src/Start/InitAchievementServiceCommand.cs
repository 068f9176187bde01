/*
 * Initializes the achievement service at startup and, only when Google Play Games is connected,
 * authenticates and then updates all achievements inside the returned coroutine.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Start
{
    public class InitAchievementServiceCommand: ICommandAsync
    {
        [Inject]
        public IAchievementService AchievementService { private get; set; }

        [Inject]
        public SocialStateService SocialStateService { private get; set; }
        
        public IEnumerator Execute ()
        {
            // Init runs at once on every Execute, whether or not the player is connected.
            AchievementService.Init();
            if (SocialStateService.GooglePlayGamesStateService.IsConnected()) {
                return AchievementService.Authenticate()
                    .ContinueWith(() => {
                        AchievementService.UpdateAllAchievements();
                    });
            } else {
                // An empty enumerator lets the async command finish without authenticating.
                return Coroutines.Coroutines.Empty();
            }
        }
    }
}
