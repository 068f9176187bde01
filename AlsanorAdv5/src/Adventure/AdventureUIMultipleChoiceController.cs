using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The multiple-choice screen: a question of the graph with its answers on the buttons. The
    /// right answer closes the screen and completes the question's step; a wrong one costs the
    /// question's energy and shows the wrong-answer overlay, and the player may answer again.
    /// </summary>
    public class AdventureUIMultipleChoiceController : SceneController<AdventureUIMultipleChoiceController, AdventureUIMultipleChoiceRoot>
    {
        private MultipleChoiceComponent current;

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        public int WrongAnswers { get; private set; }

        public override IEnumerator Init()
        {
            for (var i = 0; i < SceneRoot.AnswerButtons.Count; i++)
            {
                var answer = (MultipleChoiceComponent.AnswerIndex)i;
                SceneRoot.AnswerButtons[i].Button.onClick.AddListener(() => Answer(answer));
            }

            SceneRoot.gameObject.SetActive(false);
            return base.Init();
        }

        public void Display(MultipleChoiceComponent multipleChoice)
        {
            current = multipleChoice;
            SceneRoot.WrongAnswerScreenOverlay.SetActive(false);
            for (var i = 0; i < SceneRoot.AnswerButtons.Count; i++)
            {
                var button = SceneRoot.AnswerButtons[i];
                var hasAnswer = i < multipleChoice.Answers.Count;
                button.gameObject.SetActive(hasAnswer);
                button.AnswerText.text = hasAnswer ? LocalisationService.GetText(multipleChoice.Answers[i]) : string.Empty;
            }

            SceneRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// True when the answer was the right one.
        /// </summary>
        public bool Answer(MultipleChoiceComponent.AnswerIndex answer)
        {
            if (current == null)
            {
                return false;
            }

            if (answer != current.CorrectAnswer)
            {
                WrongAnswers++;
                var cost = current.EnergyPerIncorrectAnswer;
                if (EnergyStateService.HasEnoughEnergyToPlayScene(cost))
                {
                    GameStateService.Save(() => EnergyStateService.ConsumeEnergy(cost));
                }

                SceneRoot.WrongAnswerScreenOverlay.SetActive(true);
                return false;
            }

            var answered = current;
            current = null;
            SceneRoot.gameObject.SetActive(false);
            answered.Complete();
            return true;
        }
    }
}
