/*
 * Wraps a shared GooglePlayGamesState so callers can connect, disconnect or query it; connecting
 * and disconnecting only set the stored flag, so write mode must be active.
 */
namespace Alsanor.Adv5.Services
{
	public class GooglePlayGamesStateService
	{
		private GooglePlayGamesState state;


		public GooglePlayGamesStateService(GooglePlayGamesState state)
		{
			this.state = state;
		}

		public void Connect()
		{
			state.IsAchievementServiceAuthenticated = true;
		}

		public void Disconnect()
		{
			state.IsAchievementServiceAuthenticated = false;
		}

		public bool IsConnected()
		{
			return state.IsAchievementServiceAuthenticated;
		}
	}
}
