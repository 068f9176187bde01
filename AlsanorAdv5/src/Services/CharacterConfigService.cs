/*
 * Indexes character configs by volume, then by id or by name. Lookups fall back from the requested
 * volume to volume 1, and then to a placeholder config. Init clears and rebuilds both indexes, so
 * it can be called again with a new list. Each missing id or name is logged once per service
 * instance, tracked in two lists that Init does not clear.
 */
using System.Collections.Generic;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class CharacterConfigService
    {
        private const int DefaultVolume = 1;
        public static readonly string FallbackCharacterId = "temp_char";

        private readonly Log log = Log.Logger<CharacterConfigService>();
        /// <summary>
        /// Within one volume, a later character with the same Id replaces the earlier one. The name
        /// index below works the same way for names.
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, CharacterConfig>> volumeCharacterIdLookup = new Dictionary<int, Dictionary<string, CharacterConfig>>();

        private readonly Dictionary<int, Dictionary<string, CharacterConfig>> volumeCharacterNameLookup = new Dictionary<int, Dictionary<string, CharacterConfig>>();

        /// <summary>
        /// Holds the names and ids already warned about, so repeated lookups of the same missing
        /// character log only once.
        /// </summary>
        private readonly List<string> reportedMissingConfigIds = new List<string>();
        private readonly List<string> reportedMissingConfigNames = new List<string>();

        public void Init(List<CharacterConfig> characters)
        {
            volumeCharacterIdLookup.Clear();
            volumeCharacterNameLookup.Clear();
            foreach (var character in characters)
            {
                var volume = character.Volume;
                if (!volumeCharacterIdLookup.ContainsKey(volume))
                    volumeCharacterIdLookup[volume] = new Dictionary<string, CharacterConfig>();
                if(!volumeCharacterNameLookup.ContainsKey(volume))
                    volumeCharacterNameLookup[volume] = new Dictionary<string, CharacterConfig>();
                
                volumeCharacterIdLookup[volume][character.Id] = character;
                volumeCharacterNameLookup[volume][character.Name] = character;
            }
        }

        public CharacterConfig GetConfigByName(string characterName, int volume)
        {
            if (string.IsNullOrEmpty(characterName))
            {
                return FallbackConfig();
            }
            CharacterConfig characterConfig = null;
            Dictionary<string, CharacterConfig> characterNameLookup;
            // Only a known volume gets the volume-1 retry. An unknown volume goes straight to the
            // placeholder without logging.
            if (volumeCharacterNameLookup.TryGetValue(volume, out characterNameLookup))
            {
                // If the name is missing in this volume, the lookup switches to volume 1's table.
                // This indexer throws KeyNotFoundException when no loaded character has volume 1.
                if (!characterNameLookup.TryGetValue(characterName, out characterConfig))
                    characterNameLookup = volumeCharacterNameLookup[DefaultVolume];
                // This second lookup either repeats the hit or searches volume 1, and it
                // overwrites characterConfig, which is null on a miss. A name found in volume 3
                // returns volume 3's config. A name missing from volume 3 but present in volume 1
                // returns volume 1's config.
                if (!characterNameLookup.TryGetValue(characterName, out characterConfig) && !reportedMissingConfigNames.Contains(characterName))
                {
                    log.Warn("Could not find a character config with name: {0} , volume: {1}", characterName, volume);
                    reportedMissingConfigNames.Add(characterName);
                }
            }
            // A null result becomes a new placeholder, so callers always get a config.
            return characterConfig ?? FallbackConfig();
        }

        /// <summary>
        /// The lookup of the versions with one volume: the default volume's character.
        /// </summary>
        public CharacterConfig GetConfigByName(string characterName)
        {
            return GetConfigByName(characterName, DefaultVolume);
        }

        /// <summary>
        /// Looks the id up in volume 1.
        /// </summary>
        public CharacterConfig GetConfigById(string characterId)
        {
            return GetConfigById(characterId, DefaultVolume);
        }

        public CharacterConfig GetConfigById(string characterId, int volume)
        {
            // Asking for the placeholder's own id returns a new placeholder with no lookup or
            // warning.
            if (string.IsNullOrEmpty(characterId) || characterId == FallbackCharacterId)
            {
                return FallbackConfig();
            }

            CharacterConfig characterConfig = null;
            Dictionary<string, CharacterConfig> characterIdLookup;
            // Same fallback chain and one-time warning as the name lookup, run over the id index.
            if (volumeCharacterIdLookup.TryGetValue(volume, out characterIdLookup))
            {
                if (!characterIdLookup.TryGetValue(characterId, out characterConfig))
                    characterIdLookup = volumeCharacterIdLookup[DefaultVolume];
                if (!characterIdLookup.TryGetValue(characterId, out characterConfig) && !reportedMissingConfigIds.Contains(characterId))
                {
                    log.Warn("Could not find a character config with Id: {0} , volume: {1}", characterId, volume);
                    reportedMissingConfigIds.Add(characterId);
                }
            }
            return characterConfig ?? FallbackConfig();
        }

        /// <summary>
        /// Builds a new instance on every call, so changing one placeholder does not affect the
        /// others. Volume is left at 0.
        /// </summary>
        public CharacterConfig FallbackConfig()
        {
            return new CharacterConfig
            {
                Id = FallbackCharacterId,
                Name = "MissingConfig",
                ColorAsHex = "#ff00e1"
            };
        }
    }
}
