using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// What the dialogues before and after a scene share: the session is set up with the scene's
    /// lines and volume, the funnel tracking, the dialogue's background and the clue, and then
    /// played as ShowDialogueSceneCommand plays it.
    /// </summary>
    public abstract class SceneDialogueCommand : ShowDialogueSceneCommand
    {
        [Inject]
        public DialogueConfigService DialogueConfigService { protected get; set; }

        [Inject]
        public SceneLoader SceneLoader { protected get; set; }

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { protected get; set; }

        protected abstract int GetVolume();

        protected abstract string GetBreadcrumb();

        protected virtual Sprite GetClueSprite()
        {
            return null;
        }

        protected virtual void SetupFunnelTracking()
        {
        }

        protected void SetupDialogue(List<DialogueLineConfig> lines, bool blurredBackground)
        {
            ErrorAnalyticsService.AddBreadcrumb(GetBreadcrumb());
            DialogueSession.Setup(lines, GetVolume());
            SetupFunnelTracking();
            SceneLoader.GetLoadedController<DialogueSceneController>().SetBlurredBackground(blurredBackground);
            SceneLoader.GetLoadedController<DialogueUIController>().SetClue(GetClueSprite());
        }
    }
}
