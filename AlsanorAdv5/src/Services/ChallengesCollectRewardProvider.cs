/*
 * Offers a reminder through the remote-config base flow when at least one challenge task is
 * finished, with the delay taken from the config entry.
 */
using System.Linq;

namespace Alsanor.Adv5.Services
{
    public class ChallengesCollectRewardProvider : RemoteConfigNotificationProvider
    {
        [Inject]
        public ChallengesStateService ChallengesStateService {private get; set;}
        
        protected override string GetNotificationId()
        {
            return LocalNotificationId.ChallengeCollectReward;
        }

        protected override bool ShouldBeScheduled()
        {
            return ChallengesStateService.State.Tasks.Any(task => task.IsFinished());
        }

        protected override int GetTimeInSeconds()
        {
            // Delay is in minutes, so 5 becomes 300 seconds.
            return Config.Value.Delay * 60;
        }
    }
}
