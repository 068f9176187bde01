using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Puts a question of the graph on screen with its answers; the right answer completes it.
    /// </summary>
    public class DisplayMultipleChoiceCommand : ICommand
    {
        readonly MultipleChoiceComponent multipleChoice;

        [Inject]
        public AdventureUIMultipleChoiceController AdventureUIMultipleChoiceController { private get; set; }

        public DisplayMultipleChoiceCommand(MultipleChoiceComponent multipleChoice)
        {
            this.multipleChoice = multipleChoice;
        }

        public void Execute()
        {
            multipleChoice.Begin();
            AdventureUIMultipleChoiceController.Display(multipleChoice);
        }
    }
}
