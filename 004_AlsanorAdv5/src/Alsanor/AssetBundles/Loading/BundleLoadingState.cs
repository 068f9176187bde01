namespace Alsanor.AssetBundles.Loading
{
	/// <summary>
	/// Where an asset bundle is on its way into memory.
	/// </summary>
	public enum BundleLoadingState
	{
		NotLoaded = 0,
		Downloading = 1,
		Loading = 2,
		Loaded = 3,
		Failed = 4
	}
}
