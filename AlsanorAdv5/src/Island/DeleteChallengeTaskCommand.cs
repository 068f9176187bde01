/*
 * Asynchronous command whose Execute coroutine yields null once and then ends, touching no state.
 */
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class DeleteChallengeTaskCommand : ICommandAsync 
    {
        public DeleteChallengeTaskCommand()
        {
        }
        
        public IEnumerator Execute()
        {
            yield return null;
        }
    }
}
