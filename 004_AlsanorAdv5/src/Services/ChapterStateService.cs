using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's highscores per chapter, in the ChapterState form that friends' chapter
    /// states come in: Highscores[sceneNumber - 1] is the best score of that scene. A chapter's
    /// entry starts from the saved scene states and rises with every finished scene.
    /// </summary>
    public class ChapterStateService
    {
        [Inject] public SceneStateService SceneStateService { private get; set; }

        private readonly Dictionary<string, ChapterState> chapterStates = new Dictionary<string, ChapterState>();

        public void UpdateHighscore(SceneState sceneState)
        {
            if (sceneState == null || sceneState.Config == null) return;

            Raise(GetOrCreate(sceneState.Config.GetChapterId()), sceneState);
        }

        /// <summary>
        /// Scene numbers are 1-based; unknown chapters and scenes give 0.
        /// </summary>
        public long GetHighscore(string chapterId, int sceneNumber)
        {
            var highscores = GetOrCreate(chapterId).Highscores;
            var index = sceneNumber - 1;
            return index >= 0 && index < highscores.Length ? highscores[index] : 0;
        }

        public ChapterState GetChapterState(string chapterId)
        {
            return GetOrCreate(chapterId);
        }

        private ChapterState GetOrCreate(string chapterId)
        {
            ChapterState chapterState;
            if (!chapterStates.TryGetValue(chapterId, out chapterState))
            {
                chapterState = new ChapterState { Id = chapterId, Highscores = new long[0] };
                chapterStates.Add(chapterId, chapterState);

                var scenes = SceneStateService.Scenes ?? Enumerable.Empty<SceneState>();
                foreach (var scene in scenes.Where(scene => scene != null && scene.Config != null && scene.Config.GetChapterId() == chapterId))
                {
                    Raise(chapterState, scene);
                }
            }

            return chapterState;
        }

        /// <summary>
        /// Raises the scene's entry to its highscore; the array grows to hold the scene.
        /// </summary>
        private static void Raise(ChapterState chapterState, SceneState sceneState)
        {
            var index = sceneState.Config.GetSceneNumber() - 1;
            if (index < 0) return;

            var highscores = chapterState.Highscores ?? new long[0];
            if (highscores.Length <= index)
            {
                System.Array.Resize(ref highscores, index + 1);
            }

            if (sceneState.Highscore > highscores[index])
            {
                highscores[index] = sceneState.Highscore;
            }

            chapterState.Highscores = highscores;
        }
    }
}
