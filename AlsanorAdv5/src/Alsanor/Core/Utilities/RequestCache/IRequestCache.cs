/*
 * Cache of response bodies and ETags keyed by request path: Cache stores a body with its ETag,
 * GetResource and GetEtagForPath read them back, SetEtag takes the ETag from a request and
 * response pair, and Remove and Clear drop entries.
 */
using System;
using UnityEngine;
using Alsanor.Core.Network;
using Alsanor.UnityFramework;

namespace Alsanor.Core.Utilities.RequestCache
{
	public interface IRequestCache
	{
		void Clear();
		void Cache( string path, string body, string etag );

		[Obsolete( "This method should not be used anymore to avoid side effects. Instead use IRequestCache.Cache (string path, string body, string etag)" )]
		void Cache( SbsRequest request, SbsResponse response );

		String GetResource( string path );
		string GetEtagForPath( string path );
		void SetEtag( SbsRequest sbsRequest, SbsResponse sbsResponse );
		void Remove( string path );
	}
}
