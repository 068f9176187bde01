using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Characters;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// The characters that dialogue lines show, for downloading them before the dialogue plays.
    /// </summary>
    public static class DialogueLineConfigExtensions
    {
        /// <summary>
        /// Each character (by its config id in the volume) with each outfit and mood the lines show
        /// it in, once: the speaker in the line's mood, and the characters standing at the line's
        /// positions in their position's mood and outfit (the default ones where none is given).
        /// The narrator is no character.
        /// </summary>
        public static IEnumerable<CharacterDownloadDescription> GetDistinctCharacters(this List<DialogueLineConfig> lines,
            CharacterConfigService characterConfigService, int volume)
        {
            var seen = new HashSet<string>();
            var result = new List<CharacterDownloadDescription>();
            foreach (var line in lines)
            {
                foreach (var character in GetCharacters(line))
                {
                    if (!DialogueConfigService.IsCharacterName(character.Key))
                    {
                        continue;
                    }

                    var id = characterConfigService.GetConfigByName(character.Key, volume).Id;
                    var outfit = OrDefault(character.Value[0], DialogueConfigService.DefaultOutfit);
                    var mood = OrDefault(character.Value[1], DialogueConfigService.DefaultMood);
                    if (seen.Add(id + "/" + outfit + "/" + mood))
                    {
                        result.Add(new CharacterDownloadDescription(volume, id, outfit, mood));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The names of the line's speaker and of the characters at its positions.
        /// </summary>
        public static IEnumerable<string> GetSpeakerAndAllCharacters(this DialogueLineConfig line)
        {
            return GetCharacters(line).Select(character => character.Key);
        }

        /// <summary>
        /// The mood the line shows the named character in, where the line shows it with one.
        /// </summary>
        public static OptionalResult<string> GetMood(this DialogueLineConfig line, string characterName)
        {
            var mood = GetCharacters(line)
                .Where(character => character.Key == characterName)
                .Select(character => character.Value[1])
                .FirstOrDefault(value => !string.IsNullOrEmpty(value));
            return mood == null ? OptionalResult.None : OptionalResult.Some(mood);
        }

        /// <summary>
        /// The line's characters by name, with their outfit and mood.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string[]>> GetCharacters(DialogueLineConfig line)
        {
            var speakerOutfit = string.Empty;
            if (line.Positions != null)
            {
                foreach (var position in DialogueLineConfig.DialoguePositions)
                {
                    var name = line.Positions.GetValue(position);
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }

                    var outfit = line.Outfits != null ? line.Outfits.GetValue(position) : string.Empty;
                    if (name == line.SpeakerName)
                    {
                        speakerOutfit = outfit;
                        continue;
                    }

                    var mood = line.Moods != null ? line.Moods.GetValue(position) : string.Empty;
                    yield return new KeyValuePair<string, string[]>(name, new[] {outfit, mood});
                }
            }

            yield return new KeyValuePair<string, string[]>(line.SpeakerName, new[] {speakerOutfit, line.Mood});
        }

        private static string OrDefault(string value, string defaultValue)
        {
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
