using Alsanor.Services;

namespace Alsanor.Adv5.Loading
{
    /// <summary>
    /// The signed-in player's game server id as screens show it, for the player to quote to
    /// support; empty before the sign-in.
    /// </summary>
    public static class SBSUtil
    {
        public static string FormattedUserId()
        {
            if (SBS.Authentication == null || !SBS.Authentication.IsAuthenticated())
            {
                return string.Empty;
            }

            return "ID: " + SBS.Authentication.GetUserContext().user_id;
        }
    }
}
