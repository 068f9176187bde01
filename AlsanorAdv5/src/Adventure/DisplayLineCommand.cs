using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Shows a line of the adventure graph: the line component begins and the UI puts it on
    /// screen; once read, the line is done and its next line follows.
    /// </summary>
    public class DisplayLineCommand : ICommand
    {
        readonly LineComponent line;

        [Inject]
        public AdventureUIController AdventureUIController { private get; set; }

        public DisplayLineCommand(LineComponent line)
        {
            this.line = line;
        }

        public void Execute()
        {
            this.line.Begin();
            AdventureUIController.DisplayLine(this.line);
        }
    }
}
