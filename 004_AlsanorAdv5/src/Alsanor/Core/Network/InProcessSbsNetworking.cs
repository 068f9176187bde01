using System;
using System.Collections.Generic;
using System.Net;
using Alsanor.Core.Exceptions.Network;
using SbsStandIn;

namespace Alsanor.Core.Network
{
	/// <summary>
	/// Sends SBS requests to the stand-in SBS server that runs in this process (stubs/Sbs): the
	/// request is signed as for the real host, handed over a frame later, and its answer comes
	/// back as an SbsResponse. Host and protocol are not used, so nothing leaves this machine.
	/// </summary>
	public class InProcessSbsNetworking : ISbsNetworking
	{
		private const string ContentType = "application/json";

		private readonly string sbsId;

		public InProcessSbsNetworking( string sbsId )
		{
			this.sbsId = sbsId;
		}

		public IEnumerator<SbsResponse> Send( SbsRequest sbsRequest )
		{
			var headers = new Dictionary<string, string>( sbsRequest.Headers, StringComparer.OrdinalIgnoreCase );
			headers["content-type"] = ContentType;
			headers["x-sbs-id"] = sbsId;
			if ( sbsRequest.UseSignature && sbsRequest.UserContext != null )
			{
				Sign( sbsRequest, headers, DateTime.UtcNow );
			}

			// Like a real round trip, the answer is there a frame after sending.
			yield return null;

			SbsServerResponse answer;
			try
			{
				answer = SbsServer.Handle( sbsRequest.Method.ToString(), sbsRequest.Path, sbsRequest.Body, headers );
			}
			catch ( Exception e )
			{
				throw new SbsNetworkingRequestFailedException( string.Format( "{0} {1} failed", sbsRequest.Method, sbsRequest.Path ), e );
			}

			yield return new SbsResponse( (HttpStatusCode)answer.Status, answer.Body, new Dictionary<string, string>( answer.Headers, StringComparer.OrdinalIgnoreCase ) );
		}

		private void Sign( SbsRequest request, Dictionary<string, string> headers, DateTime now )
		{
			var context = request.UserContext;
			var path = request.IsUriEscaped ? Uri.UnescapeDataString( request.Path ) : request.Path;
			var stringToSign = SbsSigningHandler.BuildStringToSign( request.Method, null, ContentType, sbsId, context.user_id, path, now );
			headers["x-sbs-date"] = SbsSigningHandler.FormatDate( now );
			headers["x-sbs-user-id"] = context.user_id;
			headers["authorization"] = SbsSigningHandler.BuildAuthorizationHeader( context.device_id, SbsSigningHandler.BuildSignature( context.password, stringToSign ) );
		}
	}
}
