/*
 * Command that, when executed, calls Complete on the combine-pickups component it was given at
 * construction; that reference cannot be changed afterward.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class CompleteCombinePickupsCommand : ICommand
    {
        private readonly CombinePickupsComponent combinePickupsComponent;

        public CompleteCombinePickupsCommand(CombinePickupsComponent component)
        {
            combinePickupsComponent = component;
        }

        public void Execute()
        {
            combinePickupsComponent.Complete();
        }
    }
}
