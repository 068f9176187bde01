using Alsanor.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// A write that met newer data on the server: both sides, and the data that resolves them.
	/// </summary>
	public class SbsMergeOperation
	{
		public ISbsData MyData { get; private set; }
		public ISbsData ServerData { get; private set; }
		public ISbsData MergedData { get; private set; }

		public SbsMergeOperation( ISbsData myData, ISbsData serverData )
		{
			MyData = myData;
			ServerData = serverData;
		}

		public void Resolve( ISbsData mergedData )
		{
			MergedData = mergedData;
		}

		/// <summary>
		/// Resolves the operation with what a merge handler returns for both sides.
		/// </summary>
		public ISbsData Resolve( SbsMergeHandler mergeHandler )
		{
			Resolve( mergeHandler( MyData, ServerData ) ?? MyData );
			return MergedData;
		}
	}
}
