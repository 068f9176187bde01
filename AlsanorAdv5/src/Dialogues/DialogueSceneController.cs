using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// The stage of a dialogue: the line being played and its background. A dialogue sequence
    /// waits on AwaitCompletion until the last line is done (or Finish ends it early).
    /// </summary>
    public class DialogueSceneController : SceneController<DialogueSceneController, DialogueSceneRoot>
    {
        private bool finished;

        [Inject]
        public DialogueSession DialogueSession { private get; set; }

        public DialogueLineConfig CurrentLine { get; private set; }

        public override IEnumerator Init()
        {
            SceneRoot.gameObject.SetActive(false);
            return base.Init();
        }

        public void DisplayLine(DialogueLineConfig line)
        {
            finished = false;
            CurrentLine = line;
            var background = DialogueSession.GetCustomBackground(0);
            if (background != null)
            {
                SceneRoot.BackgroundSpriteRenderer.sprite = background;
            }
        }

        /// <summary>
        /// Shows the dialogue over a blurred picture of the scene behind it, or over its own
        /// background.
        /// </summary>
        public void SetBlurredBackground(bool blurred)
        {
            SceneRoot.BlurredBackgroundRenderer.gameObject.SetActive(blurred);
            SceneRoot.BackgroundSpriteRenderer.gameObject.SetActive(!blurred);
        }

        /// <summary>
        /// Ends the dialogue at once.
        /// </summary>
        public void Finish()
        {
            finished = true;
        }

        public IEnumerator AwaitCompletion()
        {
            while (!finished && !DialogueSession.HasFinishedDialogue())
            {
                yield return null;
            }
        }

        public void CleanUpLastDialogue()
        {
            CurrentLine = null;
            finished = false;
        }
    }
}
