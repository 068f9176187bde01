using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Alsanor.Core.Exceptions.Network;
using UnityEngine.Networking;

namespace Alsanor.Core.Network
{
	/// <summary>
	/// Sends SBS requests over HTTP with the engine's UnityWebRequest: to the request's own host when it
	/// names one (Protocol and Host), else to the SBS server at <see cref="SbsSettings.Url"/>. A request
	/// is signed with its user's password when it asks for that, and the answer comes back as an
	/// SbsResponse; a request that gets no answer (unreachable, timed out) fails with
	/// SbsNetworkingRequestFailedException.
	/// </summary>
	public class UnitySbsNetworking : ISbsNetworking
	{
		private const string ContentType = "application/json";

		private readonly string sbsId;

		public UnitySbsNetworking( string sbsId )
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

			using ( var request = new UnityWebRequest( Url( sbsRequest ), sbsRequest.Method.ToString(), new DownloadHandlerBuffer(), null ) )
			{
				if ( sbsRequest.Body != null )
				{
					request.uploadHandler = new UploadHandlerRaw( Encoding.UTF8.GetBytes( sbsRequest.Body ) ) { contentType = ContentType };
				}
				request.timeout = sbsRequest.TimeoutInSeconds;
				foreach ( var header in headers )
				{
					request.SetRequestHeader( header.Key, header.Value );
				}

				var operation = request.SendWebRequest();
				while ( !operation.isDone )
				{
					yield return null;
				}

				if ( request.result == UnityWebRequest.Result.ConnectionError )
				{
					throw new SbsNetworkingRequestFailedException( string.Format( "{0} {1} failed: {2}", sbsRequest.Method, sbsRequest.Path, request.error ) );
				}

				var responseHeaders = request.GetResponseHeaders() ?? new Dictionary<string, string>();
				yield return new SbsResponse( (HttpStatusCode)request.responseCode, request.downloadHandler.text,
					new Dictionary<string, string>( responseHeaders, StringComparer.OrdinalIgnoreCase ) );
			}
		}

		private static string Url( SbsRequest request )
		{
			var server = string.IsNullOrEmpty( request.Host ) ? SbsSettings.Url : ( request.Protocol ?? "https" ) + "://" + request.Host;
			return server.TrimEnd( '/' ) + request.Path;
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
