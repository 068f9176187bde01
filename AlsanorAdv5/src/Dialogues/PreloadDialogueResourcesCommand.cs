using System.Collections;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Gets a scene's dialogues ready before they play: loads the dialogue scenes (in the given
    /// mode; scenes already loaded are kept), downloads the dialogue set from its bundle unless it
    /// is known already, then downloads and makes the characters that the subclass's lines show,
    /// under the dialogue stage's character container.
    /// </summary>
    public abstract class PreloadDialogueResourcesCommand : ICommandAsync
    {
        private readonly LoadSceneMode sceneMode;

        [Inject] public DialogueConfigService DialogueConfigService { protected get; set; }
        [Inject] public VolumeDialogueResourceLoader DialogueResourceLoader { protected get; set; }
        [Inject] public AssetBundleService AssetBundleService { protected get; set; }
        [Inject] public InjectionService InjectionService { protected get; set; }
        [Inject] public SceneLoader SceneLoader { protected get; set; }

        protected PreloadDialogueResourcesCommand(LoadSceneMode sceneMode)
        {
            this.sceneMode = sceneMode;
        }

        public virtual IEnumerator Execute()
        {
            return SceneLoader.Load<DialogueSceneController>(typeof(DialogueSceneRoot), sceneMode, false, true)
                .ContinueWith(stage => DialogueResourceLoader.Init(stage.SceneRoot.CharacterContainer))
                .ContinueWith(() => SceneLoader.Load<DialogueUIController>(typeof(DialogueUIRoot), LoadSceneMode.Additive, false, true))
                .ContinueWith(() => DownloadDialogueSet())
                .ContinueWith(() =>
                {
                    DialogueResourceLoader.Reset();
                    DialogueResourceLoader.SetLines(GetLines());
                })
                .ContinueWith(() => DialogueResourceLoader.DownloadCharacters(GetVolume()))
                .ContinueWith(() => DialogueResourceLoader.ExtractCharacters(GetVolume()));
        }

        private IEnumerator DownloadDialogueSet()
        {
            var setId = GetDialogueSetId();
            if (DialogueConfigService.HasDialogueSet(setId))
            {
                return Alsanor.Coroutines.Coroutines.Empty();
            }

            return DialogueResourceLoader.DownloadDialogueSet(GetBundleName(), GetAssetName())
                .ContinueWith(lines => DialogueConfigService.SetDialogueSet(setId, lines.ToList()));
        }

        protected abstract DialogueLineConfig[] GetLines();

        protected abstract string GetBundleName();

        protected abstract string GetAssetName();

        protected abstract string GetDialogueSetId();

        protected abstract int GetVolume();
    }
}
