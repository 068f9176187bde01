/*
 * Gets the dialogue after an adventure scene ready. Execute first swaps in the chapter's dialogue
 * texts for the current bundle locale, then runs the base preload. The overrides feed that preload
 * the scene's After lines, the chapter's dialogue bundle and asset, and the scene's volume.
 */
using System.Collections;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Gets the dialogue after an adventure scene ready: the chapter's dialogue texts from the
    /// chapter's locale bundle, the chapter's dialogue set (the chapter's id is the set's id) and
    /// the characters of the scene's lines after it.
    /// </summary>
    public class PreloadDialogueResourcesAdventureCommand : PreloadDialogueResourcesCommand
    {
        private readonly NLog.Log Log = NLog.Log.Logger<PreloadDialogueResourcesAdventureCommand>();
        private readonly SceneConfig config;

        [Inject] public LocalisationService LocalisationService { private get; set; }

        /// <summary>
        /// Additive mode loads the dialogue stage alongside the adventure scene rather than
        /// replacing it.
        /// </summary>
        public PreloadDialogueResourcesAdventureCommand(SceneConfig config)
            : base(LoadSceneMode.Additive)
        {
            this.config = config;
        }

        public override IEnumerator Execute()
        {
            // Catch sits before the base preload in the chain, so a missing texts asset only logs
            // a warning before the scenes and characters load.
            return AssetBundleService.LoadLocalisation(config.ChapterLocalesAssetBundleName(),
                    config.LocalesDialoguesAssetName(LocalisationService.CurrentBundleLocale))
                .ContinueWith((JSONNode json) => LocalisationService.ReplaceDialoguesLocales(json))
                .Catch(e => Log.Warn("no dialogue texts for chapter {0}: {1}", config.ChapterId, e.Message))
                .ContinueWith(() => base.Execute());
        }

        protected override DialogueLineConfig[] GetLines()
        {
            // Only After lines are preloaded; their characters are the ones downloaded.
            return System.Linq.Enumerable.ToArray(DialogueConfigService.GetDialogueLinesInAdventure(config, DialogueType.After));
        }

        protected override string GetBundleName()
        {
            return config.GetDialogueAssetBundleName();
        }

        protected override string GetAssetName()
        {
            return config.GetDialogueGeneralAssetName();
        }

        protected override string GetDialogueSetId()
        {
            // Keying the set by chapter means a chapter's set is downloaded once and then reused.
            return config.ChapterId;
        }

        protected override int GetVolume()
        {
            return config.GetVolume();
        }
    }
}
