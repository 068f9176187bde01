/*
 * A migration step that marks the visit-friends tutorial as unseen in the game state.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class MigrateVisitingFriendesTutorialInitialState : IMigration
	{
		public void Migrate(GameState gameState)
		{
			gameState.UserState.Tutorial.HasSeenVisitFriendsTutorial = false;
		}
	}
}
