using System;

namespace Alsanor.Core.Exceptions.Network
{
	/// <summary>
	/// Thrown when a request got no answer from the server (unreachable, timed out).
	/// </summary>
	public class SbsNetworkingRequestFailedException : Exception
	{
		public SbsNetworkingRequestFailedException(string message) : base(message) {}

		public SbsNetworkingRequestFailedException(string message, Exception inner) : base(message, inner) {}
	}
}
