using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class PhotoConfig
    {

        [JsonProperty("chapter_number")] public int ChapterNumber;

        [JsonProperty("character_id")] public string CharacterId;

        [JsonProperty("photo_id")] public string PhotoId;

        [JsonProperty("card_count")] public int CardsRequired;

        [JsonProperty("piece_count")] public int PuzzlePieces;
    }

    public class PhotoConfigService
    {
        public Dictionary<string, List<PhotoConfig>> AvailablePhotoConfigs { get; private set; }
        public IEnumerable<PhotoConfig> FirstPhotos { get; private set; }
        public IEnumerable<PhotoConfig> OtherPhotos { get; private set; }

        private readonly Dictionary<string, List<PhotoConfig>> characterLookup =
            new Dictionary<string, List<PhotoConfig>>();

        private readonly Dictionary<string, PhotoConfig> photoLookup =
            new Dictionary<string, PhotoConfig>();

        public void Init(List<PhotoConfig> configs)
        {
            characterLookup.Clear();
            photoLookup.Clear();

            var firstPhotos = new List<PhotoConfig>();
            var otherPhotos = new List<PhotoConfig>();

            foreach (var config in configs)
            {
                if (firstPhotos.Any(photo => photo.CharacterId == config.CharacterId))
                {
                    otherPhotos.Add(config);
                }
                else
                {
                    firstPhotos.Add(config);
                }

                characterLookup.AddElementToList(config.CharacterId, config);
                photoLookup.Add(config.PhotoId, config);
            }

            FirstPhotos = firstPhotos.OrderByDescending(photo => photo.ChapterNumber);
            OtherPhotos = otherPhotos;
            AvailablePhotoConfigs = new Dictionary<string, List<PhotoConfig>>();
        }

        public PhotoConfig GetConfig(string photoId)
        {
            return photoLookup.SafeGetValue(photoId);
        }

        public List<PhotoConfig> GetConfigsByCharacterId(string characterId)
        {
            if (characterLookup.TryGetValue(characterId, out var configs))
            {
                return configs;
            }

            Debug.Log($"No configs found for character id \"{characterId}\"");
            return new List<PhotoConfig>();
        }

        public void UpdateAvailablePhotoConfigs(int currentChapter)
        {
            AvailablePhotoConfigs.Clear();
            foreach (var characterLookupEntry in characterLookup)
            {
                var configsUpToChapter = characterLookupEntry.Value
                    .Where(photoConfig => photoConfig.ChapterNumber <= currentChapter);

                if (configsUpToChapter.Any())
                {
                    AvailablePhotoConfigs.Add(characterLookupEntry.Key, configsUpToChapter.ToList());
                }
            }
        }

        public static string GetCharacterIdFromPhoto(string photoId)
        {
            return photoId.Remove(photoId.LastIndexOf('_'));
        }
    }
}
