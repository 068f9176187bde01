/*
 * Loads a dialogue character prefab from an asset bundle and falls back step by step when a load
 * fails. LoadCharacter builds the bundle path from volume, character and outfit. If that bundle
 * fails, it tries the same character in the default outfit, unless the outfit already was the
 * default. The last resort is the fallback character's default outfit in volume 1. CreateCharacter
 * then picks from the loaded bundle the prefab whose name ends with the requested mood, or else
 * the default mood, and wraps it in an optional result. Warnings are skipped when the failing
 * character is the fallback character itself.
 */
using System.Collections.Generic;
using System.Linq;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Debug = UnityEngine.Debug;
using Logger = NLog.Log;
using AssetBundle = UnityEngine.AssetBundle;
using AssetBundleService = Alsanor.Adv5.Services.AssetBundleService;

namespace Alsanor.Adv5.Characters
{    
    public class CharacterDownloader
    {
        readonly Logger Log = Logger.Logger<CharacterDownloader>();
        
        [Inject]
        public AssetBundleService AssetBundleService { private get; set;}  
        
        public CharacterDownloader() {}

        public IEnumerator<OptionalResult<UnityEngine.GameObject>> LoadCharacter(string characterId,
            string outfit, string mood, int volume = 1,
            DownloadMonitor downloadMonitor = null)
        {
            // The path format is filled in volume, character id, outfit order, the same order
            // LoadDefaultOutfit and LoadFallbackCharacter use.
            var assetBundlePath =
                string.Format(AssetBundleConstants.DialogueCharacterBundlePathFormat, volume, characterId, outfit);
            return AssetBundleService.LoadAssetBundle(assetBundlePath, downloadMonitor).Catch(
                    exception =>
                    {
                        if (characterId != CharacterConfigService.FallbackCharacterId)
                        {
                            Log.Warn("Could not load character: volume{0}-{1}-{2}", volume, characterId, outfit);
                        }

                        // Example: volume 2, character C, outfit O fails, so it tries volume 2, C,
                        // default outfit; if that also fails, it tries volume 1, the fallback
                        // character, default outfit. If O already is the default outfit, the
                        // middle step is skipped.
                        return outfit != DialogueConfigService.DefaultOutfit
                            ? LoadDefaultOutfit(volume, characterId)
                            : LoadFallbackCharacter();
                    })
                .ContinueWith(assetBundle =>
                {
                    // A null bundle after all the fallbacks is turned into an exception rather
                    // than an empty result.
                    if (assetBundle == null)
                    {
                        throw new System.Exception("Could not load fallback character");
                    }

                    return CreateCharacter(assetBundle, characterId, mood);
                });
        }

        IEnumerator<AssetBundle> LoadDefaultOutfit(int volume, string characterId)
        {
            var assetBundlePath =
                string.Format(AssetBundleConstants.DialogueCharacterBundlePathFormat, volume, characterId, DialogueConfigService.DefaultOutfit);
            // This retry passes no download monitor, unlike the first attempt in LoadCharacter.
            return AssetBundleService.LoadAssetBundle(assetBundlePath).Catch(
                exception =>
                {
                    if (characterId != CharacterConfigService.FallbackCharacterId)
                    {
                        Log.Warn("Could not load fallback outfit for character: volume{0}-{1}", volume, characterId);
                    }

                    return LoadFallbackCharacter();
                });
        }

        IEnumerator<AssetBundle> LoadFallbackCharacter()
        {
            string assetBundlePath =
                string.Format(AssetBundleConstants.DialogueCharacterBundlePathFormat, 1, CharacterConfigService.FallbackCharacterId, DialogueConfigService.DefaultOutfit);
            return AssetBundleService.LoadAssetBundle(assetBundlePath);
        }

        OptionalResult<UnityEngine.GameObject> CreateCharacter(AssetBundle assetBundle, string characterId, string mood)
        {
            if (assetBundle == null)
            {
                Log.Warn("Could not load fallback character");
                return OptionalResult.None;
            }

            // Every GameObject in the bundle is loaded, and the mood is then matched against their
            // names.
            UnityEngine.GameObject[] prefabs = assetBundle.LoadAllAssets<UnityEngine.GameObject>();

            // The match is a name suffix and the first prefab in array order wins. A mood "Sad"
            // therefore also matches a name ending "VerySad".
            UnityEngine.GameObject character = prefabs.FirstOrDefault(p => p.name.EndsWith(mood));
            if (character == null)
            {
                if (characterId != CharacterConfigService.FallbackCharacterId)
                {
                    Log.Warn("Could not find mood: {0}-{1}", characterId, mood);
                }

                character = prefabs.FirstOrDefault(p => p.name.EndsWith(DialogueConfigService.DefaultMood));
            }

            // If neither the requested nor the default mood is found, the empty result is logged
            // and returned, not thrown.
            var characterResult = OptionalResult.Create(character);
            if (characterResult.HasNothing)
            {
                Log.Warn("Could not create character: {0}", characterId);
            }

            return characterResult;
        }
    }
}
