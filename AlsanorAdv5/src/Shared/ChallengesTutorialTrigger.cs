/*
 * Starts the challenges tutorial once the player has reached the configured unlock chapter and has
 * not yet seen that tutorial.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    public class ChallengesTutorialTrigger : IFeatureTrigger
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        
        public bool CanTrigger()
        {
            // The comparison is >=, so reaching the unlock chapter exactly is enough. For example,
            // an unlock chapter of 3 with a latest chapter of 3 gives true.
            var unlockedChallenges = SceneStateService.GetLatestChapterNumber() >= ConstantsConfigService.ChallengesConstantsConfig.ChapterUnlock;
            var hasntSeenChallengesTutorial = !TutorialStateService.HasSeenChallengesTutorial();
            return hasntSeenChallengesTutorial && unlockedChallenges;
        }

        public void Trigger()
        {
            // The command is created with new, so InjectionService must fill its dependencies
            // before Execute runs.
            InjectionService.Inject<StartChallengesTutorialCommand>(new StartChallengesTutorialCommand()).Execute();
        }
    }
}
