using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Shows a line of the adventure graph: the line component begins, and whoever listens to its
    /// OnBegin (the UI) puts it on screen.
    /// </summary>
    public class DisplayLineCommand : ICommand
    {
        readonly LineComponent line;

        public DisplayLineCommand(LineComponent line)
        {
            this.line = line;
        }

        public void Execute()
        {
            this.line.Begin();
        }
    }
}
