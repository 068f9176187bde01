/*
 * Loads one sprite for each character and mood pair used in the current adventure chapter, keyed
 * so dialogue can look it up by speaker and mood. DownloadCharacters gets the pairs from the
 * dialogue config and runs one bundle-loading coroutine per pair, all awaited together. A missing
 * bundle falls back to the character's idle bundle, and a second failure is only logged. The first
 * sprite of each loaded bundle goes into a shared dictionary. LoadCharacterSprite(string) finds
 * sprites only after the download coroutine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Adventure
{
    public class AdventureCharacterDownloader
    {
        private readonly NLog.Log Log = NLog.Log.Logger<AdventureCharacterDownloader>();
        /// <summary>
        /// Filled only by AddCharacterSpriteToDictionary, and keyed by the speaker-mood name from
        /// AssetBundleConstants.GetSpeakerMoodName.
        /// </summary>
        private Dictionary<string, Sprite> characterMoodSpritesByName = new Dictionary<string, Sprite>();

        [Inject]
        public AdventureController AdventureController { get; set; }

        [Inject]
        public AssetBundleService AssetBundleService { get; set; }

        [Inject]
        public DialogueConfigService AdventureSceneLineConfigService { get; set; }

        [Inject]
        public CharacterConfigService CharacterConfigService { get; set; }

        public IEnumerator DownloadCharacters(DownloadMonitor downloadMonitor = null)
        {
            // Each pair's Key is used as the character name and its Value as the mood.
            var characterMoods = AdventureSceneLineConfigService.GetAllAdventureSceneCharacterMoodsInChapter(AdventureController.sceneConfig.ChapterId);
            return Alsanor.Coroutines.Coroutines.StartAllAndAwait(characterMoods,
                                               (characterMood) =>
            {
                return DownloadCharacterMood(characterMood.Key, characterMood.Value, downloadMonitor);
            });
        }

        public Sprite LoadCharacterSprite(string spriteName)
        {
            // A name that was never downloaded, or was requested before the download finished,
            // ends at the warning below and returns null.
            if (characterMoodSpritesByName.ContainsKey(spriteName))
            {
                return characterMoodSpritesByName[spriteName];
            }

            Log.Warn("Could not find downloaded character mood sprite with name: {0}",
                     spriteName);
            return null;
        }


        private IEnumerator DownloadCharacterMood(string characterName, string mood, DownloadMonitor monitor)
        {
            // Bundle names use the configured character Id, not the display name passed in.
            var characterConfig = CharacterConfigService.GetConfigByName(characterName);
            var characterId     = characterConfig.Id;
            var bundleName      = GetCharacterBundleName(characterId, mood);
            return AssetBundleService.LoadAssetBundle(bundleName, monitor)
                                     .Catch(exception =>
                                     {
                                         var defaultMood = GetCharacterBundleName(characterId, "idle");
                                         Log.Warn("No asset bundle found for: {0}, falling back to: {1}", bundleName, defaultMood);
                                         return AssetBundleService.LoadAssetBundle(defaultMood, monitor);
                                     })
                                     .Catch(exception =>
                                     {
                                         Log.Warn("No asset bundle found for: {0}", bundleName);
                                         return null;
                                     })
                                     .OnComplete(bundle =>
                                     {
                                         // If the idle fallback loaded, the sprite is still stored
                                         // under the requested mood's key, so lookups for that
                                         // mood get the idle sprite.
                                         if (bundle != null)
                                         {
                                             AddCharacterSpriteToDictionary(AssetBundleConstants.GetSpeakerMoodName(characterId, mood),
                                                                            bundle);
                                         }
                                     });
        }

        private string GetCharacterBundleName(string characterId, string mood)
        {
            // The character id and mood fill the format's two slots, and ".hd" is appended after
            // formatting.
            return string.Format(AssetBundleConstants.CharacterAdventureBundlePathFormat, characterId, mood) + ".hd";
        }

        private void AddCharacterSpriteToDictionary(string characterMood, AssetBundle bundle)
        {
            var sprite = LoadCharacterSprite(bundle);
            // Dictionary.Add throws if the same speaker-mood key is added a second time.
            characterMoodSpritesByName.Add(characterMood,
                                           sprite);
        }

        private Sprite LoadCharacterSprite(AssetBundle bundle)
        {
            var assets = bundle.LoadAllAssets<Sprite>();
            // An empty bundle makes this return null, and that null is still stored in the
            // dictionary.
            if (assets.IsNullOrEmpty())
            {
                Log.Warn("Asset bundle [{0}] was empty!",
                         bundle.name);
                return null;
            }

            return assets[0];
        }
    }
}
