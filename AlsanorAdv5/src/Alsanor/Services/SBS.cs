using Alsanor.Core.Network;
using Alsanor.Services.Authentication;
using Alsanor.Services.KeyValueStore;

namespace Alsanor.Services
{
	/// <summary>
	/// Entry point of the SBS SDK: Init with the game's SBS id once at start, then the shared
	/// networking, authentication and key-value store. Init makes them anew, as a new start does.
	/// </summary>
	public static class SBS
	{
		public static string GameId { get; private set; }
		public static ISbsNetworking Networking { get; private set; }
		public static SbsAuthentication Authentication { get; private set; }
		public static ISbsKeyValueStore KeyValueStore { get; private set; }

		public static void Init( string gameId )
		{
			GameId = gameId;
			Networking = new UnitySbsNetworking( gameId );
			Authentication = new SbsAuthentication( Networking, gameId );
			KeyValueStore = new SbsKeyValueStore( Networking, Authentication );
		}
	}
}
