/*
 * Runs the command that plays the third funnel scene when the latest progress is chapter 1, scene
 * 2, and the second funnel scene has exactly two clues.
 */
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    public class Play3rdSceneTutorialTrigger : IFeatureTrigger
    {
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public bool CanTrigger()
        {
            var latestChapter = SceneStateService.GetLatestChapterNumber();
            var latestScene = SceneStateService.GetLatestSceneNumber();
            var latestSceneIsSecondScene = latestScene == 2;
            var chapterIsFirstChapter = latestChapter == 1;
            // For example, chapter 1, scene 2 with 2 clues triggers. One clue, three clues or
            // scene 3 does not.
            var canTrigger = chapterIsFirstChapter && latestSceneIsSecondScene && SceneStateService.GetScene(FunnelConstants.SecondSceneId).Clues == 2;
            return canTrigger;
        }

        public void Trigger()
        {
            InjectionService.Inject(new FunnelPlayThirdSceneCommand()).Execute();
        }
    }
}
