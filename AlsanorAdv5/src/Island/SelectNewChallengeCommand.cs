/*
 * Starts a new challenge, always building its state from the first challenge config. The reward
 * claim command runs this right after a challenge's reward is claimed.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class SelectNewChallengeCommand : ICommand
    {
        [Inject]
        public ChallengesConfigService ChallengesConfigService { private get; set; }
        
        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        public void Execute()
        {
            ChallengeConfig firstChallengeConfig = ChallengesConfigService.GetFirstChallenge();
            ChallengesStateService.CreateChallengeFromConfig(firstChallengeConfig);
        }
    }
}
