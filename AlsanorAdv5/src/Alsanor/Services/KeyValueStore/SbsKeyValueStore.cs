/*
 * Reads and writes per-user buckets under /kvs/v1/users/{user}/buckets/{bucket} using signed
 * requests. The etags map holds one entry per bucket of the signed-in user. Successful own reads
 * and writes fill it, and a missing bucket or ClearRequestCache clears it. Writes send the etag as
 * If-Match. Write sends up to three PUTs, and each 412 answer is merged with the server's data and
 * retried under the server's etag.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using Alsanor.Coroutines;
using Alsanor.Core.Data;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Network;
using Alsanor.Services.Authentication;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// Buckets of the SBS key-value store. Anyone signed in reads any user's bucket; a user writes
	/// only its own. A write names the etag of the data it replaces (the given one, else the last
	/// one this store saw); when the server holds newer data, the merge handler combines both and
	/// the result is written over the server's version.
	/// </summary>
	public class SbsKeyValueStore : ISbsKeyValueStore
	{
		private const int DefaultTimeout = 15;
		private const int MaxMergeAttempts = 3;

		private readonly ISbsNetworking networking;
		private readonly SbsAuthentication authentication;
		/// <summary>
		/// Only the signed-in user's buckets are recorded here; reads of other users never touch
		/// it.
		/// </summary>
		private readonly Dictionary<string, string> etags = new Dictionary<string, string>();

		public SbsKeyValueStore( ISbsNetworking networking, SbsAuthentication authentication )
		{
			this.networking = networking;
			this.authentication = authentication;
		}

		public IEnumerator<SbsWriteResult> WriteJsonToBucket( string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler, string etag = null )
		{
			// Fails early on text that is not JSON instead of storing it.
			JToken.Parse( json );
			return WriteToBucket( bucket, json, formatVersion, mergeHandler, etag );
		}

		public IEnumerator<SbsWriteResult> WriteToBucket( string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler, string etag = null )
		{
			string known;
			etags.TryGetValue( bucket, out known );
			// A given etag wins over the remembered one; with neither, no If-Match header is sent.
			return Write( bucket, new SbsRichData( data, formatVersion ), mergeHandler, etag ?? known, 1 );
		}

		public IEnumerator<SbsReadResult> ReadFromBucket( string bucket, string sbsUserId = null, int timeoutInSeconds = -1 )
		{
			var userId = sbsUserId ?? authentication.GetUserContext().user_id;
			// Naming one's own id explicitly also counts as own.
			bool own = userId == authentication.GetUserContext().user_id;
			var request = CreateRequest( HttpMethod.GET, bucket, userId, timeoutInSeconds );

			return networking.Send( request ).ContinueWith( response =>
			{
				if ( response.StatusCode == HttpStatusCode.NotFound )
				{
					if ( own )
					{
						// Forgetting the etag lets the next write go out without If-Match.
						etags.Remove( bucket );
					}
					return new SbsReadResult();
				}
				// Any status other than 200 or 404 throws.
				ThrowUnlessOk( request, response );
				if ( own )
				{
					etags[bucket] = response.ETag;
				}
				return new SbsReadResult { Data = ParseData( response ), ETag = response.ETag };
			} );
		}

		public void ClearRequestCache()
		{
			etags.Clear();
		}

		private IEnumerator<SbsWriteResult> Write( string bucket, ISbsData data, SbsMergeHandler mergeHandler, string etag, int attempt )
		{
			var request = CreateRequest( HttpMethod.PUT, bucket, authentication.GetUserContext().user_id, DefaultTimeout );
			request.Body = new JObject { { "data", data.Data }, { "format_version", data.FormatVersion } }.ToString( Newtonsoft.Json.Formatting.None );
			request.SendAsBytes = true;
			if ( etag != null )
			{
				request.Headers["If-Match"] = etag;
			}

			return networking.Send( request ).ContinueWith( response =>
			{
				// For example, attempts 1 and 2 each merge on 412 and retry; a 412 on attempt 3
				// falls through to the failure result below, so at most three PUTs are sent.
				if ( response.StatusCode == HttpStatusCode.PreconditionFailed && attempt < MaxMergeAttempts )
				{
					var merge = new SbsMergeOperation( data, ParseData( response ) );
					// The retry sends the merged data with the etag from the 412 answer, not the
					// remembered one.
					return Write( bucket, merge.Resolve( mergeHandler ), mergeHandler, response.ETag, attempt + 1 );
				}
				if ( response.StatusCode == HttpStatusCode.PreconditionFailed || response.StatusCode == HttpStatusCode.Forbidden )
				{
					// The failure result keeps the data last sent, and the etag map is left as it
					// was.
					return Alsanor.Coroutines.Coroutines.Yield( new SbsWriteResult { Success = false, MergedSbsData = data, ETag = response.ETag } );
				}
				ThrowUnlessOk( request, response );
				etags[bucket] = response.ETag;
				return Alsanor.Coroutines.Coroutines.Yield( new SbsWriteResult { Success = true, MergedSbsData = data, ETag = response.ETag } );
			} );
		}

		private SbsRequest CreateRequest( HttpMethod method, string bucket, string userId, int timeout )
		{
			// A timeout of zero or less, such as the -1 default of ReadFromBucket, falls back to
			// 15 seconds; a null user id becomes an empty path segment.
			return new SbsRequest
			{
				Method = method,
				Path = string.Format( "/kvs/v1/users/{0}/buckets/{1}", Uri.EscapeDataString( userId ?? string.Empty ), Uri.EscapeDataString( bucket ) ),
				UserContext = authentication.GetUserContext(),
				UseSignature = true,
				TimeoutInSeconds = timeout > 0 ? timeout : DefaultTimeout
			};
		}

		private static ISbsData ParseData( SbsResponse response )
		{
			var body = JObject.Parse( response.BodyString );
			// A missing format_version reads as 0.
			return new SbsRichData( (string)body["data"], (int?)body["format_version"] ?? 0 );
		}

		private static void ThrowUnlessOk( SbsRequest request, SbsResponse response )
		{
			if ( response.StatusCode != HttpStatusCode.OK )
			{
				throw new SbsNetworkingRequestFailedException( string.Format( "{0} {1} : {2}", request.Method, request.Path, response.StatusCode ), response.Error );
			}
		}
	}
}
