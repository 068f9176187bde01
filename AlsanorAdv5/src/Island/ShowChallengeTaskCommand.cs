/*
 * Asynchronous command whose Execute coroutine yields null once and then completes, with no other
 * work.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class ShowChallengeTaskCommand : ICommandAsync
    {
        public ShowChallengeTaskCommand()
        {
        }

        public IEnumerator Execute()
        {
            yield return null;
        }
    }
}
