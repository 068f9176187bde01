/*
 * Unlocks the next available scene, if any, and returns it, or null when nothing is unlockable.
 * Inside one GameStateService.Save call, it unlocks the scene, records hidden-object scenes as
 * accomplishments, and progresses a challenge task once per chapter crossed. A tracking event is
 * sent only when a scene was unlocked.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SceneBrowser
{
    public class UnlockAvailableSceneCommand : IResultCommand<SceneConfig>
    {
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public AccomplishmentsStateService AccomplishmentsStateService { private get; set; }
        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }

        public SceneConfig Execute()
        {
            var sceneToUnlock = SceneStateService.GetSceneToUnlock();

            if (sceneToUnlock != null)
            {
                // Read before the unlock, so the chapter number can be compared once the new scene
                // counts.
                var chapterBeforeUnlock = SceneStateService.GetLatestChapterNumber();

                // All state changes happen inside this callback, so they are saved together.
                GameStateService.Save(() =>
                {
                    UnlockScene(sceneToUnlock);
                    
                    if (sceneToUnlock.IsHiddenObjectScene)
                    {
                        UpdateAccomplishments(sceneToUnlock);
                    }

                    var chapterAfterUnlock = SceneStateService.GetLatestChapterNumber();
                    // The unlock can only raise the latest chapter; equal numbers mean no chapter
                    // was crossed.
                    var chapterWasUnlocked = chapterAfterUnlock > chapterBeforeUnlock;
                    if (chapterWasUnlocked)
                    {
                        ProgressChallengesTask(chapterBeforeUnlock, chapterAfterUnlock);
                    }
                });
                TrackingService.Track("scul");
            }

            return sceneToUnlock;
        }

        private void UnlockScene(SceneConfig sceneToUnlock)
        {
            SceneStateService.Unlock(sceneToUnlock.SceneId);
        }

        private void UpdateAccomplishments(SceneConfig sceneToUnlock)
        {
            AccomplishmentsStateService.SetHighestUnlockedHoScene(sceneToUnlock.GetGlobalSceneNumber());
        }

        /// <summary>
        /// Example: before 2 and after 4 runs the loop for i = 2 and 3, so TravelToNewChapter
        /// progresses twice.
        /// </summary>
        private void ProgressChallengesTask(int chapterBeforeUnlock, int chapterAfterUnlock)
        {
            for (var i = chapterBeforeUnlock; i < chapterAfterUnlock; i++)
            {
                ChallengesStateService.ProgressTask(ChallengeTaskId.TravelToNewChapter);
            }
        }
    }
}
