using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// The speech bubble of a dialogue: the line's text from the localisation (its TextKey) with
    /// the speaker's name, and the clue found when there is one. A tap anywhere plays the next
    /// line; after the last one the dialogue is complete.
    /// </summary>
    public class DialogueUIController : SceneController<DialogueUIController, DialogueUIRoot>
    {
        [Inject]
        public DialogueSession DialogueSession { private get; set; }

        public override IEnumerator Init()
        {
            SceneRoot.TouchBlocker.onClick.AddListener(OnTap);
            SceneRoot.TapToContinueText.text = LocalisationService.GetText("dialogue.tap_to_continue");
            SceneRoot.gameObject.SetActive(false);
            return base.Init();
        }

        public override void Dispose()
        {
            SceneRoot.TouchBlocker.onClick.RemoveListener(OnTap);
            base.Dispose();
        }

        public void DisplayLine(DialogueLineConfig line)
        {
            SceneRoot.SpeechBubbleText.text = LocalisationService.GetText(line.TextKey);
            SceneRoot.DefaultCaptionText.text = DialogueConfigService.IsCharacterName(line.SpeakerName)
                ? line.SpeakerName
                : string.Empty;
        }

        /// <summary>
        /// Shows the clue that the dialogue is about, or hides the clue without one.
        /// </summary>
        public void SetClue(Sprite clue)
        {
            SceneRoot.Clue.SetActive(clue != null);
        }

        public void Hide()
        {
            SceneRoot.gameObject.SetActive(false);
        }

        private void OnTap(PointerEventData eventData)
        {
            if (DialogueSession.HasFinishedDialogue())
            {
                return;
            }

            DialogueSession.IncrementLine();
            if (!DialogueSession.HasFinishedDialogue())
            {
                var line = DialogueSession.GetLine();
                DisplayLine(line);
                SceneLoader.GetLoadedController<DialogueSceneController>().DisplayLine(line);
            }
        }
    }
}
