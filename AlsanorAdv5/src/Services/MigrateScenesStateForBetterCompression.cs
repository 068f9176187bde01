/*
 * For every scene, moves the legacy clues_v1 and stars_v1 counts into Clues and Stars and then
 * zeroes the legacy fields; the new fields are overwritten, not added to.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public class MigrateScenesStateForBetterCompression : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            foreach(KeyValuePair<string, SceneState> pair in gameState.UserState.SceneState)
	        {
	            SceneState state = pair.Value;
                state.Clues = state.clues_v1;
                state.Stars = state.stars_v1;
                state.clues_v1 = 0;
                state.stars_v1 = 0;
	        }
        }
    }
}
