/*
 * Loads dialogue assets from asset bundles and builds one DialogueCharacterController per speaking
 * character. Lines given to SetLines drive everything: GetCharacterIds and GetRequiredMoods read
 * them, so they must be set before DownloadCharacters or ExtractCharacters run, and Init must
 * supply the container before extraction creates controllers. DownloadCharacters preloads each
 * bundle and records failures in missingAssets; ExtractCharacters then loads the fallback
 * character's bundle for those ids. Lookups for unknown ids return the fallback controller, and
 * Reset disposes the controllers and clears the lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Dialogues {
    using Alsanor.Adv5.Core;
    public class DefaultDialogueResourceLoader : IDialogueResourceLoader {
        private readonly Log Log = Log.Logger<DefaultDialogueResourceLoader>();

        /// <summary>
        /// Controllers keyed by character id; filled only by extraction and emptied by Reset.
        /// </summary>
        private readonly Dictionary<string, DialogueCharacterController> characters = new Dictionary<string, DialogueCharacterController>();
        /// <summary>
        /// Ids whose bundle preload failed; ExtractCharacters swaps these for the fallback id.
        /// </summary>
        private readonly List<string> missingAssets = new List<string>();
        private readonly List<DialogueLineConfig> dialogueLines = new List<DialogueLineConfig>();

        /// <summary>
        /// Parent transform handed to each new controller; null until Init is called.
        /// </summary>
        private Transform container;

        [Inject] public CharacterConfigService CharacterConfigService { private get; set; }
        [Inject] public AssetBundleService AssetBundleService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public void Init(Transform container) {
            this.container = container;
        }

        public void Reset() {
            foreach (var pair in characters) {
                pair.Value.SafeDispose();
            }
            characters.Clear();
            dialogueLines.Clear();
        }

        /// <summary>
        /// Starts a preload for every character id and waits for all of them; each failure falls
        /// back as in PreloadCharacter.
        /// </summary>
        public IEnumerator DownloadCharacters(int volume, DownloadMonitor downloadMonitor = null) {
            return GetCharacterIds()
                .StartAllAndAwait(character => PreloadCharacter(character, downloadMonitor));
        }

        public IEnumerator<List<DialogueLineConfig>> DownloadDialogueSet(string bundleName, string assetName) {
            Log.Debug("start dialogue set downloads");
            // Loads the bundle, reads the named text asset, wraps its text and parses it with
            // JsonUtility into a list whose Items are returned.
            return AssetBundleService.LoadAssetBundle(bundleName)
                .ContinueWith((AssetBundle bundle) => {
                    Log.Debug("finish dialogue set downloads");
                    var asset = bundle.LoadAsset<TextAsset>(assetName);
                    var json = asset.text.Wrap();
                    var result = JsonUtility.FromJson<DeserialisedList<DialogueLineConfig>>(json);
                    return result.Items;
                });
        }

        public IEnumerator<Sprite[]> DownloadCustomBackgrounds(string bundleName, DownloadMonitor downloadMonitor = null) {
            return AssetBundleService.LoadAssetBundle(bundleName, downloadMonitor)
                .ContinueWith((AssetBundle bundle) => {
                    return bundle.LoadAllAssets<Sprite>();
                })
                .Catch((Exception exception) => {
                    // If loading fails, the result is a one-element array holding a new blank
                    // Sprite instead of an error.
                    return new[] { new Sprite() };
                });
        }

        public IEnumerator ExtractCharacters(int volume) {
            Log.Debug("start character downloads");
            // Example: with missingAssets holding "A", the id "A" becomes the fallback id, so the
            // fallback bundle is loaded and its prefabs are stored under the fallback key, not
            // "A".
            return GetCharacterIds().StartAllAndAwait(character => {
                if (missingAssets.Contains(character)) {
                    ErrorAnalyticsService.AddBreadcrumb("Missing asset bundle for character: " + character);
                    Log.Warn("Missing asset bundle for character: " + character + ". Will skip extraction!");
                    character = CharacterConfigService.FallbackConfig().Id;
                }

                var characterBundlePath = string.Format(AssetBundleConstants.CharacterBundlePathFormat, character);
                ErrorAnalyticsService.AddBreadcrumb("start character download: " + characterBundlePath);
                Log.Debug("start character download: {0}", characterBundlePath);
                return AssetBundleService.LoadAssetBundle(characterBundlePath)
                                         .ContinueWith(bundle => ExtractCharacterPrefabs(bundle, character));
            }).OnComplete(() => {
                Log.Debug("finish character downloads");
            });
        }

        public void SetLines(IEnumerable<DialogueLineConfig> lines) {
            // Appends rather than replaces, so lines accumulate until Reset.
            dialogueLines.AddRange(lines);
        }

        public DialogueCharacterController GetDialogueCharacterController(string characterId) {
            DialogueCharacterController characterController;
            // Ids with no controller, including those replaced during extraction, resolve to the
            // fallback controller.
            if (characters.TryGetValue(characterId, out characterController)) {
                return characterController;
            }

            ErrorAnalyticsService.AddBreadcrumb("character not found, falling back: " + characterId);
            return GetFallbackCharacterController();
        }

        public IEnumerable<DialogueCharacterController> GetAllLoadedCharacters() {
            return characters.Values;
        }

        private DialogueCharacterController GetFallbackCharacterController() {
            var fallbackCharacterId = CharacterConfigService.FallbackConfig().Id;
            // Throws when the fallback character has no controller, which happens if extraction
            // never produced it.
            if (!characters.ContainsKey(fallbackCharacterId)) {
                throw new Exception("Fallback character asset bundle not found!");
            }

            return characters[fallbackCharacterId];
        }

        private IEnumerable<string> GetCharacterIds() {
            // Collects every speaker and mentioned character from the lines, removes duplicate
            // names, keeps those DialogueConfigService accepts as character names, maps each to
            // its config id and drops empty ids.
            return dialogueLines
                .SelectMany(line => line.GetSpeakerAndAllCharacters())
                .Distinct()
                .Where(DialogueConfigService.IsCharacterName)
                .Select(name => CharacterConfigService.GetConfigByName(name).Id)
                .Where(id => !string.IsNullOrEmpty(id));
        }

        private IEnumerator PreloadCharacter(string character, DownloadMonitor downloadMonitor = null){
            var characterBundlePath = string.Format(AssetBundleConstants.CharacterBundlePathFormat, character);
            return AssetBundleService.PreloadAssetBundle (characterBundlePath, downloadMonitor)
            .Catch(_ => {
                ErrorAnalyticsService.AddBreadcrumb("Failed to load asset bundle for character: " + character);
                Log.Warn("Failed to load asset bundle for character: " + character + ". Loading fallback...");
                missingAssets.Add(character);
                return AssetBundleService.PreloadAssetBundle(string.Format(
                    AssetBundleConstants.CharacterBundlePathFormat,
                    CharacterConfigService.FallbackConfig().Id), downloadMonitor);
            });
        }

        private IEnumerator ExtractCharacterPrefabs(AssetBundle assetBundle, string characterId) {
            ErrorAnalyticsService.AddBreadcrumb("start character prefab extraction for: " + characterId);
            Log.Debug("start character prefab extraction for: " + characterId);
            // Only prefabs whose mood, parsed from the asset name, is needed by the lines are
            // kept; the controller is created on the first such prefab, so a bundle with no needed
            // mood adds no controller.
            var requiredMoods = GetRequiredMoods(characterId);
            var extractableAssets = assetBundle.LoadAllAssets<GameObject>();
            foreach (var asset in extractableAssets) {
                var mood = AssetBundleConstants.GetMoodFromCharacterMood(asset.name, characterId);
                if (!requiredMoods.Contains(mood)) {
                    continue;
                }
                CreateCharacterIfNeeded(characterId);
                AddMoodIfNeeded(characterId, mood, asset);
            }
            Log.Debug("finish character prefab extraction");
            return Alsanor.Coroutines.Coroutines.Empty();
        }

        private List<string> GetRequiredMoods(string characterId) {
            // Asks each line for this character's mood by name, keeps lines that give one, and
            // always adds the default mood; duplicates only repeat Contains matches.
            return dialogueLines.Select(line => line.GetMood(CharacterConfigService.GetConfigById(characterId).Name))
                .Where(result => result.HasValue)
                .Select(result => result.Value)
                .Append(DialogueConfigService.DefaultMood)
                .ToList();
        }

        private void CreateCharacterIfNeeded(string characterId) {
            if (!characters.ContainsKey(characterId)) {
                // New controllers get the container and are run through InjectionService.Inject
                // before being stored.
                characters[characterId] = InjectionService.Inject(new DialogueCharacterController(characterId, container));
            }   
        }

        private void AddMoodIfNeeded(string characterId, string mood, GameObject prefab) {
            // The first prefab found for a mood wins; later assets with the same mood are ignored.
            if (!characters[characterId].HasMood(mood)) {
                characters[characterId].AddMood(mood, prefab);
            }
        }
    }
}
