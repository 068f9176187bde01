/*
 * Read-only manifest details: MD5, URL, an origin base URL and a set of CDN base URLs.
 */
namespace Alsanor.Services.AssetBundleManager {
	public interface IManifestInfo {
		string MD5 { get; }
		string URL { get; }
		string OriginBaseURL { get; }
		string[] CDNBaseURLs { get; }
	}
}
