/*
 * Exposes the dialogue scene's character container, camera and plain and blurred background
 * renderers on a scene root typed to DialogueSceneController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Dialogues
{
    public class DialogueSceneRoot : Core.SceneRoot<DialogueSceneRoot, DialogueSceneController>
    {
        public Transform CharacterContainer;
        public Camera Camera;
        public SpriteRenderer BackgroundSpriteRenderer;
        public RawImage BlurredBackgroundRenderer;
        public BlurredRawImage BlurredRawImage;
    }
}
