/*
 * Downloads one asset bundle for each character-and-mood pair that a chapter's adventure scenes
 * use, and caches the first sprite of each bundle under a speaker-mood key. DownloadCharacters
 * gets the (character name, mood) pairs from the dialogue config and hands each pair to
 * DownloadCharacterMood through Coroutines.StartAllAndAwait. DownloadCharacterMood resolves the
 * name to a character id for the scene's volume and loads the bundle. If that load fails, it tries
 * the same character's "idle" bundle, and if that also fails it ends with a null bundle. A missing
 * head therefore logs warnings instead of failing the batch. GetCharacterSprite reads the cache
 * that completed downloads fill, so it only finds sprites once the returned coroutine has run to
 * the end.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using NLog;
    using UnityEngine;
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;
    using Alsanor.Services.AssetBundleManager;
    using ResultType = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>;

    public class AdventureCharacterHeadsDownloader
    {
        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }
        [Inject]
        public DialogueConfigService DialogueConfigService { private get; set; }
        [Inject]
        public CharacterConfigService CharacterConfigService { private get; set; }

        private readonly Log Log = Log.Logger<AdventureCharacterHeadsDownloader>();
        /// <summary>
        /// Keys come from AssetBundleConstants.GetSpeakerMoodName(characterId, mood). Entries are
        /// added with Dictionary.Add, so each key may be stored only once per instance; a repeated
        /// key throws. A key can map to null when its bundle held no sprites.
        /// </summary>
        private readonly Dictionary<string, Sprite> characterMoodSpritesByName = new Dictionary<string, Sprite>();

        /// <summary>
        /// The optional downloadMonitor is passed to every bundle load, including the idle
        /// fallbacks.
        /// </summary>
        public IEnumerator DownloadCharacters(SceneConfig config, DownloadMonitor downloadMonitor = null)
        {
            // The volume is read once and captured by the lambda, so each pair uses the same
            // volume for the character config lookup and for the bundle path.
            int volume = config.GetVolume();
            // In each pair, Key is the character name and Value is the mood, as the lambda below
            // reads them.
            ResultType allAdventureSceneCharacters = DialogueConfigService.GetAllAdventureSceneCharacterMoodsInChapter(config.ChapterId);
            IEnumerator downloadCoroutine = Coroutines.Coroutines.StartAllAndAwait(allAdventureSceneCharacters,
                characterMood => DownloadCharacterMood(volume, characterMood.Key, characterMood.Value, downloadMonitor));
            return downloadCoroutine;
        }

        /// <summary>
        /// Callers must build the key the same way the downloader stores it, from the character id
        /// and mood. An absent key logs a warning and returns null. A present key can still return
        /// null if its bundle was empty.
        /// </summary>
        public Sprite GetCharacterSprite(string spriteName)
        {
            if (characterMoodSpritesByName.ContainsKey(spriteName))
                return characterMoodSpritesByName[spriteName];
            Log.Warn("Could not find downloaded character mood sprite with name: {0}", spriteName);
            return null;
        }

        /// <summary>
        /// Builds a chain: load the mood bundle, on an exception substitute a load of the idle
        /// bundle, on a second exception yield null, then store the sprite when the chain
        /// completes.
        /// </summary>
        private IEnumerator DownloadCharacterMood(int volume, string characterName, string mood, DownloadMonitor monitor)
        {
            CharacterConfig characterConfig = CharacterConfigService.GetConfigByName(characterName, volume);
            string characterId = characterConfig.Id;
            string bundleName = GetCharacterBundleName(volume, characterId, mood);

            var downloadCoroutine = AssetBundleService.LoadAssetBundle(bundleName, monitor);
            // The handler's returned coroutine stands in for the failed load. Example: mood
            // "angry" fails, and the same volume and character id are retried with mood "idle".
            var fallbackDownloadCoroutine = Coroutines.Coroutines.Catch(downloadCoroutine, (Exception exception) =>
                                                                                   {
                                                                                       Log.Warn("Could not download adventure character head: {0}", bundleName);
                                                                                       string fallbackBundleName = GetCharacterBundleName(volume, characterId, "idle");
                                                                                       var fallbackCoroutine = AssetBundleService.LoadAssetBundle(fallbackBundleName, monitor);
                                                                                       return fallbackCoroutine;
                                                                                   });
            // The warning reports the original mood bundle name, not the idle one. Returning null
            // makes the final bundle null, which the completion step skips.
            Func<Exception, AssetBundle> onFallbackFailed = exception =>
                                                                                   {
                                                                                       Log.Warn("Could not download fallback adventure character head: {0}", bundleName);
                                                                                       return null;
                                                                                   };
            var safeDownloadCoroutine = Coroutines.Coroutines.Catch(fallbackDownloadCoroutine, onFallbackFailed);

            return Coroutines.Coroutines.OnComplete(safeDownloadCoroutine, assetBundle =>
                                                                                   {
                                                                                       // A null bundle means both the mood and idle loads
                                                                                       // failed. Nothing is stored, so a later lookup logs
                                                                                       // its own warning.
                                                                                       if (assetBundle == null)
                                                                                           return;
                                                                                       // The sprite is stored under the requested mood even
                                                                                       // when the idle fallback supplied it, so lookups by
                                                                                       // that mood get the idle head.
                                                                                       AddCharacterSpriteToDictionary(AssetBundleConstants.GetSpeakerMoodName(characterId, mood), assetBundle);
                                                                                   });
        }

        private string GetCharacterBundleName(int volume, string characterId, string mood)
        {
            // The format string receives the volume as argument 0, the character id as 1 and the
            // mood as 2.
            return string.Format(AssetBundleConstants.CharacterAdventureHeadsBundlePathFormat, volume, characterId, mood);
        }

        private void AddCharacterSpriteToDictionary(string characterMood, AssetBundle bundle)
        {
            Sprite character = LoadCharacterSprite(bundle);
            characterMoodSpritesByName.Add(characterMood, character);
        }

        /// <summary>
        /// Only the first sprite is used, in the order LoadAllAssets returns them. A bundle with no
        /// sprites logs a warning and yields null, which is still stored in the cache.
        /// </summary>
        private Sprite LoadCharacterSprite(AssetBundle bundle)
        {
            var allAssets = bundle.LoadAllAssets<Sprite>();
            if (allAssets.IsNullOrEmpty())
            {
                Log.Warn("Asset bundle [{0}] was empty!", bundle.name);
                return null;
            }
            return allAssets[0];
        }
    }
}
