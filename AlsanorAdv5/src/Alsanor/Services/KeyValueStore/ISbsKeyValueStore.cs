/*
 * Key-value bucket storage. Writes take a format version, a merge handler and an optional ETag,
 * and they yield SbsWriteResult. Reads yield SbsReadResult, which holds the data and its ETag.
 * ClearRequestCache drops cached requests.
 */
using System.Collections.Generic;
using Alsanor.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// Given the local data and the server's data, returns the ISbsData to keep.
	/// </summary>
	public delegate ISbsData SbsMergeHandler( ISbsData myData, ISbsData serverData );
	public delegate void SbsMergeOperationHandler( SbsMergeOperation mergeOperation );

	public struct SbsReadResult
	{
		public ISbsData Data;
		public string ETag;
	}

	public struct SbsWriteResult
	{
		public bool Success;
		public ISbsData MergedSbsData;
		public string ETag;
	}

	public interface ISbsKeyValueStore
	{
		IEnumerator<SbsWriteResult> WriteJsonToBucket( string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler, string etag = null );
		IEnumerator<SbsWriteResult> WriteToBucket( string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler, string etag = null );
		IEnumerator<SbsReadResult> ReadFromBucket( string bucket, string sbsUserId = null, int timeoutInSeconds = -1 );
		void ClearRequestCache();
	}
}
