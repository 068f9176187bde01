namespace Alsanor.Adv5.Clubs
{
    /// <summary>
    /// A club's meeting time is an hour of the day (0 to 23); it is shown as "HH:00".
    /// </summary>
    public static class ClubMeetingTimeExtensions
    {
        public static string ToFormattedClubMeetingTime(this int hour)
        {
            return string.Format("{0:00}:00", hour);
        }
    }
}
