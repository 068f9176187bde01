/*
 * String identifiers that the remote-config providers use both to fetch their config entry and to
 * build the key of their notification text.
 */
namespace Alsanor.Adv5.Services
{
    public class LocalNotificationId 
    {
        public const string ChallengeCollectReward = "challenge.collect_reward";
        public const string ChallengeCooldownComplete = "challenge.cooldown_complete";
        public const string DailyLoginBonusCollectReward = "dlb.collect_reward";
        public const string TimeLimitedEventStart = "time_limited_event.start";
        public const string TimeLimitedEventEnd = "time_limited_event.end";
    }
}
