using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The dialogue lines of the dialogue sets loaded so far (a chapter's set has the chapter's id,
    /// the funnel and the features have their own), and the lines a scene shows: a hidden-object
    /// scene's lines are those of its scene number and clue, before or after the round; the
    /// adventure scene's are those of its scene number. A line's text is its TextKey in the
    /// localisation.
    /// </summary>
    public class DialogueConfigService
    {
        /// <summary>
        /// The speaker of a line that names none: the narrator, who is no character.
        /// </summary>
        public const string DefaultCharacter = "narrator";

        public const string DefaultMood = "idle";

        public const string DefaultOutfit = "default";

        private readonly Dictionary<string, DialogueLineConfig[]> sets = new Dictionary<string, DialogueLineConfig[]>();

        /// <summary>
        /// A character's name, as opposed to the narrator or an empty speaker.
        /// </summary>
        public static bool IsCharacterName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != DefaultCharacter;
        }

        /// <summary>
        /// Keeps the lines of a set, in their order, in place of any earlier lines of that set.
        /// </summary>
        public void SetDialogueSet(string setId, IEnumerable<DialogueLineConfig> lines)
        {
            sets[setId] = lines.ToArray();
        }

        public bool HasDialogueSet(string setId)
        {
            return sets.ContainsKey(setId);
        }

        /// <summary>
        /// Empty for a set not loaded.
        /// </summary>
        public DialogueLineConfig[] GetAllDialogueLines(string setId)
        {
            DialogueLineConfig[] lines;
            return setId != null && sets.TryGetValue(setId, out lines) ? lines : new DialogueLineConfig[0];
        }

        public IEnumerable<DialogueLineConfig> GetDialogueLinesInHO(string chapterId, int sceneNumber, int clue, DialogueType type)
        {
            return GetAllDialogueLines(chapterId)
                .Where(line => line.Scene == sceneNumber && line.Clue == clue && line.Type == type);
        }

        /// <summary>
        /// The lines a round of the scene can show: after the clue found so far, and before the
        /// next one.
        /// </summary>
        public DialogueLineConfig[] GetAllDialogueLinesInHO(SceneConfig config, int clues)
        {
            return GetDialogueLinesInHO(config.ChapterId, config.GetSceneNumber(), clues, DialogueType.After)
                .Concat(GetDialogueLinesInHO(config.ChapterId, config.GetSceneNumber(), clues + 1, DialogueType.Before))
                .ToArray();
        }

        public IEnumerable<DialogueLineConfig> GetDialogueLinesInAdventure(SceneConfig config, DialogueType type)
        {
            return GetAllDialogueLines(config.ChapterId)
                .Where(line => line.Scene == config.GetSceneNumber() && line.Type == type);
        }

        /// <summary>
        /// Every character speaking in the chapter's adventure scene with each mood it speaks in,
        /// once each.
        /// </summary>
        public List<KeyValuePair<string, string>> GetAllAdventureSceneCharacterMoodsInChapter(string chapterId)
        {
            return GetAllDialogueLines(chapterId)
                .Where(line => line.Scene == SceneConstants.AdventureSceneId && IsCharacterName(line.SpeakerName))
                .Select(line => new KeyValuePair<string, string>(line.SpeakerName, line.Mood))
                .Distinct()
                .ToList();
        }
    }
}
