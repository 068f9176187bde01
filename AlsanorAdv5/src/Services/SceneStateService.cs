using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's progress through the scenes. Scene ids read "CCC-SS" (chapter, scene); each
    /// chapter has hidden-object scenes, which earn stars by mastery and unlock with flowers, and
    /// closes with an adventure scene, which unlocks with the stars earned in its chapter. Chapters
    /// are grouped into volumes. Every change happens inside GameStateService.Save.
    /// </summary>
    public class SceneStateService
    {
        [Inject] public SceneConfigService SceneConfigService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }

        private UserState userState;

        private Dictionary<string, SceneState> scenes;

        /// <summary>
        /// The unlocked scenes, ordered by id, so the last one is the latest unlocked.
        /// </summary>
        public IEnumerable<SceneState> Scenes
        {
            get { return scenes.Values.OrderBy(scene => scene.Id, System.StringComparer.Ordinal); }
        }

        public int TotalStars
        {
            get { return scenes.Values.Sum(scene => scene.Stars); }
        }

        /// <summary>
        /// Takes the user state, whose scene dictionary holds the unlocked scenes, and looks up the
        /// config of each; states whose scene is no longer configured keep a null Config.
        /// </summary>
        public void Init(UserState userState)
        {
            this.userState = userState;
            scenes = userState.SceneState;
            foreach (var scene in scenes.Values)
            {
                scene.Config = SceneConfigService.GetConfig(scene.Id);
            }
        }

        public SceneState GetScene(string sceneId)
        {
            return sceneId != null && scenes.TryGetValue(sceneId, out var scene) ? scene : null;
        }

        public SceneState GetScene(string chapterId, int sceneNumber)
        {
            return GetScene(string.Format("{0}-{1:D2}", chapterId, sceneNumber));
        }

        public bool HasUnlocked(string sceneId)
        {
            return scenes.ContainsKey(sceneId);
        }

        /// <summary>
        /// Adds the scene with no stars; unlocking a scene that is already unlocked keeps its
        /// progress.
        /// </summary>
        public SceneState Unlock(string sceneId)
        {
            var existing = GetScene(sceneId);
            if (existing != null)
            {
                return existing;
            }

            var scene = new SceneState
            {
                Id = sceneId,
                Config = SceneConfigService.GetConfig(sceneId)
            };
            scenes[sceneId] = scene;
            return scene;
        }

        /// <summary>
        /// Adds the round's score and booster score to the mastery and turns every full threshold
        /// of SceneConfig.Mastery into a star, carrying the rest toward the next one. A found clue
        /// counts, the highscore keeps the best round, and countAsPlayed (false for admin tools)
        /// counts the round.
        /// </summary>
        public void FinishHiddenObjectScene(SceneState scene, long score, bool hasFoundClue, int boosterScore, bool countAsPlayed)
        {
            var roundScore = score + boosterScore;
            scene.MasteryToNextStar += roundScore;

            var thresholds = scene.Config.Mastery;
            while (scene.Stars < SceneConstants.MaxStarsPerScene && scene.Stars < thresholds.Length &&
                   scene.MasteryToNextStar >= thresholds[scene.Stars])
            {
                scene.MasteryToNextStar -= thresholds[scene.Stars];
                scene.Stars += 1;
            }

            if (scene.Stars >= SceneConstants.MaxStarsPerScene)
            {
                // Nothing is left to earn once every star is won.
                scene.MasteryToNextStar = 0;
            }

            if (hasFoundClue && scene.Clues < scene.Config.TotalClues)
            {
                scene.Clues += 1;
            }

            if (roundScore > scene.Highscore)
            {
                scene.Highscore = roundScore;
            }

            if (countAsPlayed)
            {
                scene.TimesPlayed += 1;
            }
        }

        /// <summary>
        /// An adventure scene is done (and mastered) once played through.
        /// </summary>
        public void FinishAdventureScene(string sceneId)
        {
            var scene = Unlock(sceneId);
            scene.Clues = SceneConstants.AdventureSceneCompletedCluesValue;
            scene.TimesPlayed += 1;
        }

        public SceneState GetLatestScene()
        {
            return Scenes.LastOrDefault();
        }

        public int GetLatestChapterNumber()
        {
            var latest = GetLatestScene();
            return latest == null ? 1 : int.Parse(latest.Id.Substring(0, 3));
        }

        /// <summary>
        /// The number of the latest scene inside its chapter, 0 before any scene is unlocked.
        /// </summary>
        public int GetLatestSceneNumber()
        {
            var latest = GetLatestScene();
            return latest == null ? 0 : int.Parse(latest.Id.Substring(4, 2));
        }

        /// <summary>
        /// The latest chapter of the volume the player is in.
        /// </summary>
        public int GetLatestActiveChapterNumber()
        {
            var latest = GetLatestSceneInVolume(GetActiveVolume());
            return latest == null ? GetLatestChapterNumber() : int.Parse(latest.Id.Substring(0, 3));
        }

        public int GetStarsInChapter(int chapterNumber)
        {
            var chapterId = SceneConfigExtensions.ToChapterId(chapterNumber);
            return scenes.Values.Where(scene => scene.Id.StartsWith(chapterId)).Sum(scene => scene.Stars);
        }

        /// <summary>
        /// The volume of the scene last opened in the scene browser, else the volume of the latest
        /// scene.
        /// </summary>
        public int GetActiveVolume()
        {
            var active = GetScene(userState.LastActiveSceneId) ?? GetLatestScene();
            return active == null ? 1 : GetVolume(active.Id);
        }

        public void SetLastActiveScene(SceneConfig config)
        {
            userState.LastActiveSceneId = config.SceneId;
        }

        public SceneState GetLatestSceneInVolume(int volume)
        {
            return Scenes.LastOrDefault(scene => GetVolume(scene.Id) == volume);
        }

        public int GetTotalStarsForVolume(int volume)
        {
            return scenes.Values.Where(scene => GetVolume(scene.Id) == volume).Sum(scene => scene.Stars);
        }

        /// <summary>
        /// Every configured scene of the volume is unlocked and mastered.
        /// </summary>
        public bool IsVolumeMastered(int volume)
        {
            var configs = SceneConfigService.Configs.Where(config => config.GetVolume() == volume).ToList();
            return configs.Count > 0 && configs.All(config =>
            {
                var scene = GetScene(config.SceneId);
                return scene != null && scene.Config != null && scene.IsMastered();
            });
        }

        public bool HasMasteredAdventureScene(int chapterNumber)
        {
            var scene = GetScene(SceneConfigExtensions.ToChapterId(chapterNumber), SceneConstants.AdventureSceneId);
            return scene != null && scene.Clues == SceneConstants.AdventureSceneCompletedCluesValue;
        }

        /// <summary>
        /// The scene after the latest unlocked one, when its requirement is met: flowers for a
        /// hidden-object scene, stars in its chapter for an adventure scene. Null otherwise.
        /// </summary>
        public SceneConfig GetSceneToUnlock()
        {
            var next = GetNextSceneConfig();
            if (next == null || next.IsWorkInProgress)
            {
                return null;
            }

            if (next.IsAdventureScene())
            {
                return GetStarsInChapter(next.GetChapterNumber()) >= next.Unlock.Stars ? next : null;
            }

            return FlowerStateService.MaxFlowers >= next.Unlock.Flowers ? next : null;
        }

        /// <summary>
        /// A scene waits to be unlocked, or an unlocked scene has never been played.
        /// </summary>
        public bool HasNewScene()
        {
            return GetSceneToUnlock() != null || scenes.Values.Any(scene => scene.TimesPlayed == 0 && scene.Stars == 0 && scene.Clues == 0);
        }

        /// <summary>
        /// No scene is configured after the latest unlocked one.
        /// </summary>
        public bool IsEndOfContent()
        {
            return GetNextSceneConfig() == null;
        }

        /// <summary>
        /// An iso item unlocks with the total stars and the chapter that its config names.
        /// </summary>
        public bool IsIsoItemUnlocked(IsoItemConfig config)
        {
            if (config == null || config.Unlock == null)
            {
                return true;
            }

            return TotalStars >= config.Unlock.Stars && GetLatestChapterNumber() >= config.Unlock.Chapter;
        }

        private SceneConfig GetNextSceneConfig()
        {
            var latest = GetLatestScene();
            var ordered = SceneConfigService.Configs.OrderBy(config => config.SceneId, System.StringComparer.Ordinal);
            return latest == null
                ? ordered.FirstOrDefault()
                : ordered.FirstOrDefault(config => string.CompareOrdinal(config.SceneId, latest.Id) > 0);
        }

        private static int GetVolume(string sceneId)
        {
            var chapterNumber = int.Parse(sceneId.Substring(0, 3));
            return (chapterNumber - 1) / SceneConstants.MaxChaptersPerVolume + 1;
        }
    }
}
