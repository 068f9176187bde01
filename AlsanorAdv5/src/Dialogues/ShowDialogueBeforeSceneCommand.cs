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
    public abstract class ShowDialogueBeforeSceneCommand : SceneDialogueCommand
    {
        /// <summary>
        /// The scene's content, found by its root's name when the dialogue starts.
        /// </summary>
        protected GameObject scene;

        public override IEnumerator Execute()
        {
            var lines = GetLines();
            if (lines.Count == 0)
            {
                return Coroutines.Coroutines.Empty();
            }

            scene = GameObject.Find(AssetBundleConstants.SceneRootName);
            SetupDialogue(lines, false);
            return SetSceneVisible(false)
                .ContinueWith(() => LoadingComplete())
                .ContinueWith(() => base.Execute())
                .ContinueWith(() => SetSceneVisible(true));
        }

        protected abstract List<DialogueLineConfig> GetLines();

        protected abstract IEnumerator SetSceneVisible(bool visible);

        /// <summary>
        /// Runs once the scene is hidden behind the dialogue, as the loading ends.
        /// </summary>
        protected virtual void LoadingComplete()
        {
        }

        protected override string GetBreadcrumb()
        {
            return "start dialogue [before scene]";
        }
    }
}
