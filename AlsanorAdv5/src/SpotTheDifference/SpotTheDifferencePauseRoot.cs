/*
 * Pause-screen root paired with SpotTheDifferencePauseController, adding nothing to PauseRoot.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferencePauseRoot : PauseRoot<SpotTheDifferencePauseRoot, SpotTheDifferencePauseController>
    {
    }
}
