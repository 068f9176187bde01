/*
 * Fetch and FetchAuthenticated yield a SbsConfigService.Result, with a timeout that defaults to
 * 15, and GetLatestJson returns the current JSON. Cache clearing, the BundledOnly switch, A/B test
 * retrieval and forcing, and the personalization string complete the service.
 */
using System.Collections.Generic;

namespace Alsanor.Services.ConfigServiceV2
{
	public interface ISbsConfigService
	{
		string GetLatestJson();
		IEnumerator<SbsConfigService.Result> Fetch(int timeout = 15);
		IEnumerator<SbsConfigService.Result> FetchAuthenticated(int timeout = 15);
		void ClearConfigCache();
		bool BundledOnly { get; set; }

		IEnumerator<AbTestConfig> GetAbTestConfig ();
		void ForceAbTests(string abTestString);

		/// <summary>
		/// The value of abtests from SbsSession
		/// </summary>
		string AbTests { get; }

		string PersonalizationString { get; }
	}
}
