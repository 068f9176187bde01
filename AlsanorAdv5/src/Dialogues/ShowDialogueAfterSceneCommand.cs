using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Plays the dialogue that follows a scene: its lines (GetLines) in their order, the scene
    /// hidden behind it (SetSceneVisible) or, with blurDialogueBackground, blurred behind it; then
    /// the dialogue is hidden and the scene shows again. A scene without such lines plays none.
    /// </summary>
    public abstract class ShowDialogueAfterSceneCommand : SceneDialogueCommand
    {
        protected bool blurDialogueBackground;

        public override IEnumerator Execute()
        {
            var lines = GetLines(DialogueType.After);
            if (lines.Count == 0)
            {
                return Coroutines.Coroutines.Empty();
            }

            SetupDialogue(lines, blurDialogueBackground);
            SetSceneVisible(false);
            return base.Execute()
                .ContinueWith(() => SetSceneVisible(true));
        }

        protected abstract List<DialogueLineConfig> GetLines(DialogueType type);

        protected virtual void SetSceneVisible(bool visible)
        {
        }

        protected override string GetBreadcrumb()
        {
            return "start dialogue [after scene]";
        }
    }
}
