using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Plays the dialogue that leads into a scene: its lines (GetLines) in their order, the scene's
    /// content (scene, the scene's root object) hidden behind it by SetSceneVisible; the dialogue
    /// is then hidden and the scene shows again. A scene without such lines plays none.
    /// </summary>
    public abstract class ShowDialogueBeforeSceneCommand : ICommandAsync
    {
        /// <summary>
        /// The scene's content, found by its root's name when the dialogue starts.
        /// </summary>
        protected GameObject scene;

        [Inject]
        public DialogueSession DialogueSession { protected get; set; }

        [Inject]
        public DialogueConfigService DialogueConfigService { protected get; set; }

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        [Inject]
        public SceneLoader SceneLoader { protected get; set; }

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { protected get; set; }

        public virtual IEnumerator Execute()
        {
            var lines = GetLines();
            if (lines.Count == 0)
            {
                return Coroutines.Coroutines.Empty();
            }

            scene = GameObject.Find(AssetBundleConstants.SceneRootName);
            ErrorAnalyticsService.AddBreadcrumb(GetBreadcrumb());
            DialogueSession.Setup(lines, GetVolume());
            SetupFunnelTracking();
            SceneLoader.GetLoadedController<DialogueSceneController>().SetBlurredBackground(false);
            SceneLoader.GetLoadedController<DialogueUIController>().SetClue(GetClueSprite());
            return SetSceneVisible(false)
                .ContinueWith(() => LoadingComplete())
                .ContinueWith(() => InjectionService.Inject(new BeginDialogueSequenceCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new HideDialogueSceneCommand()).Execute())
                .ContinueWith(() => SetSceneVisible(true));
        }

        protected abstract List<DialogueLineConfig> GetLines();

        protected abstract int GetVolume();

        protected abstract IEnumerator SetSceneVisible(bool visible);

        protected virtual Sprite GetClueSprite()
        {
            return null;
        }

        /// <summary>
        /// Runs once the scene is hidden behind the dialogue, as the loading ends.
        /// </summary>
        protected virtual void LoadingComplete()
        {
        }

        protected virtual string GetBreadcrumb()
        {
            return "start dialogue [before scene]";
        }

        protected virtual void SetupFunnelTracking()
        {
        }
    }
}
