/*
 * Gives users whose creation time was never set (DateTime.MinValue) the fixed CreatedTimestamp
 * instead; a creation time that is already set is kept.
 */
using System;

namespace Alsanor.Adv5.Services
{
    public class MigrateUserCreatedTimestamp : IMigration 
    {
        public static DateTime CreatedTimestamp = new DateTime(2017, 4, 1);

        public void Migrate(GameState gameState)
        {
            if(gameState.MetaState.UserCreated == DateTime.MinValue)
            {
                gameState.MetaState.UserCreated = CreatedTimestamp;
            }
        }
    }
}
