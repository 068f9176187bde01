using System;
using System.Collections.Generic;
using System.Net;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Network;
using Alsanor.Core.Storage;
using Alsanor.Coroutines;
using Alsanor.Services.Authentication;

namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// The game's remote config from SBS. A fetch asks the server for the config of this client version
	/// (GET /config/v2/{game}/configs), sending the hash of the kept config so that an unchanged one costs nothing
	/// (304). A new config must carry a valid signature of its body (headers x-sbs-signature and
	/// x-sbs-signature-algorithm); it is merged over the kept one by the merge strategy and kept in the storage,
	/// with its hash (ETag) and the player's A/B test groups and personalisation (headers x-sbs-abtests,
	/// x-sbs-personalization). A failed fetch leaves the kept config as it was.
	/// </summary>
	public class SbsConfigService : ISbsConfigService
	{
		/// <summary>
		/// The outcome of a fetch, with the exception it failed with.
		/// </summary>
		public class Result
		{
			public FetchResult result;
			public Exception exception;

			public Result (FetchResult result, Exception exception = null)
			{
				this.result = result;
				this.exception = exception;
			}
		}

		private const string StorageName = "sbs_config_v2";

		private readonly ISbsNetworking networking;
		private readonly string gameId;
		private readonly string trackingId;
		private readonly string bundleVersion;
		private readonly string publicKey;
		private readonly ISbsConfigValidation validation;
		private readonly ISbsConfigMergeStrategy mergeStrategy;
		private readonly StorageConfigSource source;

		private string forcedAbTests;

		public SbsConfigService (ISbsNetworking networking, string gameId, string trackingId, string bundleVersion, string publicKey,
			ISbsStorage storage, ISbsConfigValidation validation, ISbsConfigMergeStrategy mergeStrategy = null)
		{
			this.networking = networking;
			this.gameId = gameId;
			this.trackingId = trackingId;
			this.bundleVersion = bundleVersion;
			this.publicKey = publicKey;
			this.validation = validation;
			this.mergeStrategy = mergeStrategy ?? new DefaultSbsConfigMergeStrategy ();
			source = new StorageConfigSource (storage, StorageName);
		}

		/// <summary>
		/// When set, fetches do not ask the server and only the kept config is used.
		/// </summary>
		public bool BundledOnly { get; set; }

		public string AbTests
		{
			get { return forcedAbTests ?? source.AbTests ?? string.Empty; }
		}

		public string PersonalizationString
		{
			get { return source.PersonalizationString ?? string.Empty; }
		}

		/// <summary>
		/// The kept config JSON (null if there is none).
		/// </summary>
		public string GetLatestJson ()
		{
			var data = source.Read ();
			return data != null ? data.Json : null;
		}

		public IEnumerator<Result> Fetch (int timeout = 15)
		{
			return FetchConfig (null, timeout);
		}

		/// <summary>
		/// Fetches as the signed-in SBS user (the player's A/B test groups and personalisation depend on it).
		/// </summary>
		public IEnumerator<Result> FetchAuthenticated (int timeout = 15)
		{
			UserContext user = SBS.Authentication != null && SBS.Authentication.IsAuthenticated () ? SBS.Authentication.GetUserContext () : null;
			if (user == null && !BundledOnly)
			{
				return Coroutines.Coroutines.Yield (new Result (FetchResult.Failed, new InvalidOperationException ("the SBS user is not authenticated")));
			}
			return FetchConfig (user, timeout);
		}

		public void ClearConfigCache ()
		{
			source.Clear ();
		}

		/// <summary>
		/// The player's A/B test groups; fetched first if no config is kept yet.
		/// </summary>
		public IEnumerator<AbTestConfig> GetAbTestConfig ()
		{
			if (BundledOnly || forcedAbTests != null || source.Read () != null)
			{
				return Coroutines.Coroutines.Yield (new AbTestConfig (AbTests));
			}
			return FetchAuthenticated ().ContinueWith (result => new AbTestConfig (AbTests));
		}

		/// <summary>
		/// Puts the player in the given A/B test groups: they are sent with every fetch and returned by AbTests.
		/// </summary>
		public void ForceAbTests (string abTestString)
		{
			forcedAbTests = string.IsNullOrEmpty (abTestString) ? null : abTestString;
		}

		private IEnumerator<Result> FetchConfig (UserContext user, int timeout)
		{
			var kept = source.Read ();
			if (kept != null && kept.BundleVersion != bundleVersion)
			{
				// A config of another client version is not merged into, nor asked for by its hash.
				kept = null;
			}
			if (BundledOnly)
			{
				return Coroutines.Coroutines.Yield (kept != null
					? new Result (FetchResult.Unchanged)
					: new Result (FetchResult.Failed, new InvalidOperationException ("no config is kept and fetching is off")));
			}

			var request = new SbsRequest
			{
				Method = HttpMethod.GET,
				Path = CreatePath (),
				UserContext = user,
				UseSignature = user != null,
				TimeoutInSeconds = timeout
			};
			if (kept != null && !string.IsNullOrEmpty (kept.Hash))
			{
				request.Headers["If-None-Match"] = kept.Hash;
			}

			return networking.Send (request)
				.ContinueWith (response => HandleResponse (request, response, kept))
				.Catch (exception => new Result (FetchResult.Failed, exception));
		}

		private string CreatePath ()
		{
			string path = "/config/v2/" + Uri.EscapeDataString (gameId ?? string.Empty) + "/configs"
				+ "?bundle_version=" + Uri.EscapeDataString (bundleVersion ?? string.Empty)
				+ "&tracking_id=" + Uri.EscapeDataString (trackingId ?? string.Empty);
			if (forcedAbTests != null)
			{
				path += "&abtests=" + Uri.EscapeDataString (forcedAbTests);
			}
			return path;
		}

		private Result HandleResponse (SbsRequest request, SbsResponse response, PersistedConfigData kept)
		{
			if (response.Error != null)
			{
				return new Result (FetchResult.Failed, response.Error);
			}
			if (response.StatusCode == HttpStatusCode.NotModified && kept != null)
			{
				return new Result (FetchResult.Unchanged);
			}
			if (response.HasError ())
			{
				string message = string.Format ("{0} {1} answered {2}", request.Method, request.Path, (int) response.StatusCode);
				return new Result (FetchResult.Failed, (int) response.StatusCode >= 500
					? new SbsNetworkingRequestFailedException (message)
					: new Exception (message));
			}

			string body = response.BodyString ?? string.Empty;
			if (!validation.VerifySBSResponse (body, Header (response, "x-sbs-signature"), Header (response, "x-sbs-signature-algorithm"), publicKey))
			{
				return new Result (FetchResult.Failed, new Exception ("the config's signature is not valid"));
			}

			source.Write (new PersistedConfigData
			{
				Json = mergeStrategy.Merge (kept != null ? kept.Json : null, body),
				Hash = response.ETag,
				AbTests = Header (response, "x-sbs-abtests") ?? (kept != null ? kept.AbTests : null),
				PersonalizationString = Header (response, "x-sbs-personalization") ?? (kept != null ? kept.PersonalizationString : null),
				BundleVersion = bundleVersion
			});
			return new Result (FetchResult.Success);
		}

		private static string Header (SbsResponse response, string name)
		{
			string value;
			return response.Headers != null && response.Headers.TryGetValue (name, out value) ? value : null;
		}
	}
}
