/*
 * Marker subclass for the views used by reward-choice cards and popups.
 */
namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventChoiceRewardView : TokenEventRewardView
    {
    }
}
