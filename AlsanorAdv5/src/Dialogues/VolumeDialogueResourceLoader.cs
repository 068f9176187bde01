/*
 * Loads what a dialogue needs from asset bundles: the lines from a JSON text asset, background
 * sprites, and the character prefabs the lines reference. Lines added through SetLines give the
 * distinct characters for a volume, which drive both DownloadCharacters, which only fetches, and
 * ExtractCharacters, which also builds one DialogueCharacterController per character id under the
 * container from Init and registers each mood prefab on it. Unknown ids resolve to the configured
 * fallback character, and Reset disposes the controllers and clears the lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Characters;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using NLog;
using UnityEngine;

namespace Alsanor.Adv5.Dialogues
{
    public class VolumeDialogueResourceLoader
    {
        private readonly Log Log = Log.Logger<VolumeDialogueResourceLoader>();

        private readonly Dictionary<string, DialogueCharacterController> characters = new Dictionary<string, DialogueCharacterController>();

        /// <summary>
        /// Lines accumulate across SetLines calls until Reset, so the character set reflects all of
        /// them.
        /// </summary>
        private readonly List<DialogueLineConfig> dialogueLines = new List<DialogueLineConfig>();

        [Inject]
        public CharacterConfigService CharacterConfigService { private get; set; }

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public CharacterDownloader CharacterDownloader { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        private Transform container;

        public void Init(Transform container)
        {
            this.container = container;
        }

        public void Reset()
        {
            foreach (var character in characters)
            {
                character.Value.SafeDispose();
            }
            characters.Clear();
            dialogueLines.Clear();
        }

        /// <summary>
        /// Starts one LoadCharacter per distinct character and awaits them all, reporting to the
        /// optional monitor; with no lines set there is nothing to load.
        /// </summary>
        public IEnumerator DownloadCharacters(int volume, DownloadMonitor downloadMonitor = null)
        {
            return Coroutines.Coroutines.StartAllAndAwait(
                GetDistinctCharacters(volume),
                description =>
                    CharacterDownloader.LoadCharacter(
                        description.CharacterId,
                        description.Outfit,
                        description.Mood,
                        description.Volume,
                        downloadMonitor
                    )
            );
        }

        public IEnumerator<List<DialogueLineConfig>> DownloadDialogueSet(string bundleName, string assetName)
        {
            Log.Debug("start dialogue set downloads");
            // The parsed lines are returned, not stored, and only count for character lookups once
            // passed to SetLines.
            return AssetBundleService.LoadAssetBundle(bundleName).ContinueWith(DownloadFinished);

            List<DialogueLineConfig> DownloadFinished(AssetBundle bundle)
            {
                Log.Debug("finish dialogue set downloads");
                TextAsset lines = bundle.LoadAsset<TextAsset>(assetName);
                // JsonUtility cannot read a bare top-level array, so the text goes through Wrap
                // and is parsed as a DeserialisedList whose Items are returned.
                var wrappedJson = lines.text.Wrap();
                DeserialisedList<DialogueLineConfig> dialogues = JsonUtility.FromJson<DeserialisedList<DialogueLineConfig>>(wrappedJson);
                return dialogues.Items;
            }
        }

        public IEnumerator<Sprite[]> DownloadCustomBackgrounds(string bundleName, DownloadMonitor downloadMonitor = null)
        {
            return AssetBundleService.LoadAssetBundle(bundleName, downloadMonitor)
                .ContinueWith(bundle => bundle.LoadAllAssets<Sprite>())
                .Catch(exception =>
                {
                    // On any load failure the result is a one-element array holding a freshly
                    // constructed Sprite, so callers still get a non-null array.
                    return new[] { new Sprite() };
                });
        }

        /// <summary>
        /// Loads all prefabs and instantiates all needed characters.
        /// </summary>
        public IEnumerator ExtractCharacters(int volume)
        {
            return Coroutines.Coroutines.StartAllAndAwait(GetDistinctCharacters(volume), ExtractCharacter);
        }

        private IEnumerator ExtractCharacter(CharacterDownloadDescription description)
        {
            // Loads without a monitor; on success it creates the character's controller the first
            // time and adds the mood, while a load with no value is skipped and that id later
            // resolves to the fallback.
            return CharacterDownloader.LoadCharacter(description.CharacterId, description.Outfit, description.Mood,
                    description.Volume)
                .ContinueWith(result =>
                {
                    if (result.HasValue)
                    {
                        var character = result.Value;
                        CreateCharacterIfNeeded(description.CharacterId);
                        AddMoodIfNeeded(description.CharacterId, description.Mood, character);
                    }
                });
        }

        public void SetLines(IEnumerable<DialogueLineConfig> lines)
        {
            dialogueLines.AddRange(lines);
        }

        public DialogueCharacterController GetDialogueCharacterController(string characterId)
        {
            if (characters.TryGetValue(characterId, out var character))
            {
                return character;
            }

            // An unknown id is recorded as a breadcrumb and answered with the fallback character.
            ErrorAnalyticsService.AddBreadcrumb("character not found, falling back: " + characterId);

            return GetFallbackCharacterController();
        }

        public IEnumerable<DialogueCharacterController> GetAllLoadedCharacters()
        {
            return characters.Values;
        }

        private DialogueCharacterController GetFallbackCharacterController()
        {
            var fallbackId = CharacterConfigService.FallbackConfig().Id;

            // The fallback must itself have been extracted, or every unknown-id lookup throws.
            if (!characters.ContainsKey(fallbackId))
                throw new Exception("Fallback character asset bundle not found!");

            return characters[fallbackId];
        }

        private IEnumerable<CharacterDownloadDescription> GetDistinctCharacters(int volume)
        {
            // Both downloading and extraction depend on this, so SetLines must come first.
            return dialogueLines.GetDistinctCharacters(CharacterConfigService, volume);
        }

        private void CreateCharacterIfNeeded(string characterId)
        {
            if (!characters.ContainsKey(characterId))
            {
                characters[characterId] = InjectionService.Inject(new DialogueCharacterController(characterId, container));
            }
        }

        private void AddMoodIfNeeded(string characterId, string mood, GameObject prefab)
        {
            // A mood already present keeps its first prefab, and later duplicates for the same id
            // and mood are ignored.
            if (!characters[characterId].HasMood(mood))
            {
                characters[characterId].AddMood(mood, prefab);
            }
        }
    }
}
