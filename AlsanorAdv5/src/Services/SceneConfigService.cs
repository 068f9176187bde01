using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The scene configs in the order the config lists them (chapter by chapter). Init fills the
    /// fields that the JSON leaves out: the chapter id and number from the scene id ("003-04" is
    /// chapter 3), and whether the scene is a hidden object scene (every scene of a chapter but
    /// its adventure scene).
    /// </summary>
    public class SceneConfigService
    {
        private List<SceneConfig> configs = new List<SceneConfig>();
        private Dictionary<string, SceneConfig> configsById = new Dictionary<string, SceneConfig>();

        public void Init(List<SceneConfig> sceneConfigs)
        {
            configs = sceneConfigs != null ? sceneConfigs.Where(config => config != null).ToList() : new List<SceneConfig>();
            configsById = new Dictionary<string, SceneConfig>();
            foreach (var config in configs)
            {
                config.ChapterId = config.GetChapterId();
                config.ChapterNumber = config.GetChapterNumber();
                config.IsHiddenObjectScene = !config.IsAdventureScene();
                configsById[config.SceneId] = config;
            }
        }

        public IEnumerable<SceneConfig> Configs
        {
            get { return configs; }
        }

        /// <summary>
        /// Null for an unknown scene id.
        /// </summary>
        public SceneConfig GetConfig(string sceneId)
        {
            SceneConfig config;
            return sceneId != null && configsById.TryGetValue(sceneId, out config) ? config : null;
        }

        /// <summary>
        /// The position of the scene in the config (0 for the first scene), -1 for a scene the
        /// config does not hold.
        /// </summary>
        public int GetSceneIndex(SceneConfig config)
        {
            return config == null ? -1 : configs.FindIndex(c => c.SceneId == config.SceneId);
        }

        /// <summary>
        /// The first scene that the given flowers do not unlock yet, in config order; null when
        /// every scene is within reach.
        /// </summary>
        public SceneConfig GetNextUnlockableConfig(int flowers)
        {
            return configs.FirstOrDefault(config => config.Unlock.Flowers > flowers);
        }

        /// <summary>
        /// Null when the volume has no scenes.
        /// </summary>
        public SceneConfig GetFirstSceneInVolume(int volume)
        {
            return configs.FirstOrDefault(config => config.GetVolume() == volume);
        }

        public List<SceneConfig> GetConfigsInChapter(int chapterNumber)
        {
            return configs.Where(config => config.ChapterNumber == chapterNumber).ToList();
        }
    }
}
