/*
 * Lets the tap-to-start controller accept touches. Hiding the prompt and starting scoring are left
 * to StartSceneCommand.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class TapToStartSceneCommand : ICommand
    {
        [Inject]
        public SpotTheDifferenceTapToStartController TapToStartController { get; set; }

        public void Execute()
        {
            TapToStartController.AcceptTouches();
        }
    }
}
