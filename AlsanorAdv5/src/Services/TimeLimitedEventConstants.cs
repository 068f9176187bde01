/*
 * Event-type id matched against each event's type, and a one-placeholder sprite name format.
 */
namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventConstants
    {
        public const string TokenEventId = "token_event";

        public const string TokenSpriteFormat = "shared_ic_{0}";
    }
}
