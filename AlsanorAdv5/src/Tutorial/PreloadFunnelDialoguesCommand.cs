/*
 * Preloads the tutorial dialogue set in additive load mode, then chains two more downloads: the
 * current locale's dialogue texts and the set's custom backgrounds. The overrides give the base
 * class the funnel asset, set id, lines and bundle name. Each step starts only after the previous
 * coroutine completes, and the loaded backgrounds are passed to an injected
 * SetDialogueCustomBackgroundsCommand.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Tutorial {
    public class PreloadFunnelDialoguesCommand : PreloadDialogueResourcesCommand {

        public PreloadFunnelDialoguesCommand() : base(LoadSceneMode.Additive)
        {
        }

        [Inject] public LocalisationService LocalisationService { private get; set; }

        public override IEnumerator Execute() {
            // The bundle name is formatted twice: GetBundleName fills the path format with the set
            // id, and that result then fills the background bundle format.
            return base.Execute()
                .ContinueWith(() => DownloadLocales())
                .ContinueWith(() => DialogueResourceLoader.DownloadCustomBackgrounds(
                    string.Format(AssetBundleConstants.DialogueBackgroundBundleFormat, GetBundleName())))
                .OnComplete(backgrounds => InjectionService.Inject(new SetDialogueCustomBackgroundsCommand(backgrounds)).Execute());
        }

        protected override string GetAssetName()
        {
            return FunnelConstants.DialogueAsset;
        }

        protected override string GetBundleName()
        {
            return string.Format(AssetBundleConstants.DialogueBackgroundBundlePathFormat, GetDialogueSetId());
        }

        protected override string GetDialogueSetId()
        {
            return FunnelConstants.DialoguesSet;
        }

        protected override DialogueLineConfig[] GetLines()
        {
            return DialogueConfigService.GetAllDialogueLines(GetDialogueSetId());
        }

        protected override int GetVolume()
        {
            return 1;
        }

        IEnumerator DownloadLocales() {
            // Once loaded, the localised texts replace the dialogue locales in
            // LocalisationService; they are keyed by the current bundle locale.
            var localekey = string.Format(FunnelConstants.DialogueAssetNameFormat, LocalisationService.CurrentBundleLocale);

            return AssetBundleService.LoadLocalisation(FunnelConstants.DialoguesAssetBundleName, localekey)
                .ContinueWith(json => {
                    LocalisationService.ReplaceDialoguesLocales(json);
                });
        }
    }
}
