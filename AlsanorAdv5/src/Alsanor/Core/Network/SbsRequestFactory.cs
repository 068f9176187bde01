using Alsanor.Services.Authentication;

namespace Alsanor.Core.Network
{
	public partial class SbsRequestFactory
	{
		public class PubSub
		{
			/// <summary>
			/// The websocket handshake of the signed-in user; it is never sent itself, its signed
			/// headers travel as the query of the websocket address.
			/// </summary>
			public static SbsRequest CreateSocketHandshakeRequest(UserContext userContext)
			{
				return new SbsRequest
				{
					Method = HttpMethod.GET,
					Path = "/pubsub/v1/users/websocket",
					UserContext = userContext,
					UseSignature = true
				};
			}
		}
	}
}
