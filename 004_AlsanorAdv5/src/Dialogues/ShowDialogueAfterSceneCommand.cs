using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Plays the dialogue that follows a scene: its lines (GetLines) in their order, the scene
    /// hidden behind it (SetSceneVisible) or, with blurDialogueBackground, blurred behind it; then
    /// the dialogue is hidden and the scene shows again. A scene without such lines plays none.
    /// </summary>
    public abstract class ShowDialogueAfterSceneCommand : ICommandAsync
    {
        protected bool blurDialogueBackground;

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

        public IEnumerator Execute()
        {
            var lines = GetLines(DialogueType.After);
            if (lines.Count == 0)
            {
                return Coroutines.Coroutines.Empty();
            }

            ErrorAnalyticsService.AddBreadcrumb(GetBreadcrumb());
            DialogueSession.Setup(lines, GetVolume());
            SetupFunnelTracking();
            SceneLoader.GetLoadedController<DialogueSceneController>().SetBlurredBackground(blurDialogueBackground);
            SceneLoader.GetLoadedController<DialogueUIController>().SetClue(GetClueSprite());
            SetSceneVisible(false);
            return InjectionService.Inject(new BeginDialogueSequenceCommand()).Execute()
                .ContinueWith(() => InjectionService.Inject(new HideDialogueSceneCommand()).Execute())
                .ContinueWith(() => SetSceneVisible(true));
        }

        protected abstract List<DialogueLineConfig> GetLines(DialogueType type);

        protected abstract int GetVolume();

        protected virtual void SetSceneVisible(bool visible)
        {
        }

        protected virtual Sprite GetClueSprite()
        {
            return null;
        }

        protected virtual string GetBreadcrumb()
        {
            return "start dialogue [after scene]";
        }

        protected virtual void SetupFunnelTracking()
        {
        }
    }
}
