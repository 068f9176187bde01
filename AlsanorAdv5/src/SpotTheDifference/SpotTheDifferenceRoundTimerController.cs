/*
 * Extends the shared round timer so that, after the base timeout handling, running out of time
 * finishes the scene.
 */
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceRoundTimerController : RoundTimerController
    {
        protected override void Timeout()
        {
            base.Timeout();
            InjectionService.Inject<FinishSpotTheDifferenceSceneCommand>(new FinishSpotTheDifferenceSceneCommand()).Execute();
        }
    }
}
