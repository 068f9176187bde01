using System.Collections.Generic;
using Alsanor.Services.Authentication;

namespace Alsanor.Core.Network
{
	/// <summary>
	/// Describes one call to the game server: verb, path and body, the user it is sent for and
	/// whether it must be signed with that user's password. Host and Protocol are only set by
	/// requests that go to a host of their own (the web store); the others use the SBS host.
	/// </summary>
	public class SbsRequest
	{
		public HttpMethod Method { get; set; } = HttpMethod.GET;
		public string Protocol { get; set; }
		public string Host { get; set; }
		public string Path { get; set; }
		public string Body { get; set; }
		public UserContext UserContext { get; set; }
		public bool UseSignature { get; set; }
		public int TimeoutInSeconds { get; set; } = 15;
		public bool SendAsBytes { get; set; }

		/// <summary>
		/// True when Path is already escaped; signing then works on the unescaped form.
		/// </summary>
		public bool IsUriEscaped { get; set; }

		public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();
	}
}
