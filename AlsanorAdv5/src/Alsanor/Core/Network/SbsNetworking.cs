/*
 * Lists the HTTP verbs a request may use, and declares a sender whose result is an enumerator of
 * SbsResponse, so callers step through it instead of getting the response directly.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.UnityFramework;

namespace Alsanor.Core.Network
{
	public enum HttpMethod
	{
		GET,
		POST,
		PUT,
		HEAD,
		DELETE
	}

	public interface ISbsNetworking
	{
		IEnumerator<SbsResponse> Send( SbsRequest sbsRequest );
	}
}
