/*
 * Wraps a component so that executing the command calls its Begin, letting other components start
 * it later as a queued action.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class ActivateSimpleComponentCommand : ICommand
    {
        private readonly AdventureComponent targetComponent;

        public ActivateSimpleComponentCommand(AdventureComponent target)
        {
            targetComponent = target;
        }

        public void Execute()
        {
            targetComponent.Begin();
        }
    }
}
