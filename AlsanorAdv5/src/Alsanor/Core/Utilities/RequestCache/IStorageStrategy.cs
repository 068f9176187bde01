/*
 * Backing store for path-keyed data and ETags: Store writes both at once, SetEtagForPath changes
 * only the ETag, and the remaining members query or drop entries.
 */
using UnityEngine;
using Alsanor.Core.Utilities;

namespace Alsanor.Core.Utilities.RequestCache
{
	public interface IStorageStrategy
	{
		void Store( string path, string data, string etag );
		bool HasValue( string path );
		void RemoveValue( string path );
		string GetValue( string path );
		void SetEtagForPath( string path, string eTag );
		string GetEtagForPath( string path );
		void Clear();
	}
}
