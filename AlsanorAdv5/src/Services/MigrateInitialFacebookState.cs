/*
 * For players with no stored Facebook user id (null or empty), marks the Facebook reward as
 * available and resets the connect reminder count to zero; players with an id are untouched.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateInitialFacebookState : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            FacebookState state = gameState.UserState.SocialState.FacebookState;
            if(StringExtension.IsNullOrEmpty(state.FbUserId))
            {
                state.FbRewardAvailable = true;
                state.FbConnectReminderCount = 0;
            }
        }
    }
}
