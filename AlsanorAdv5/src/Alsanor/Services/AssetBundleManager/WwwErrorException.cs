using System;
using System.Net;

namespace Alsanor.Services.AssetBundleManager {
	/// <summary>
	/// A web request that failed: the HTTP status (or the one standing for the failure, like 408 for a
	/// timeout), the request's error text and its address.
	/// </summary>
	public class WwwErrorException : Exception {
		public WwwErrorException( HttpStatusCode statusCode, string error, string url )
			: base( string.Format( "{0} ({1}) {2}: {3}", (int) statusCode, statusCode, url, error ) ) {
			StatusCode = statusCode;
			Error = error;
			Url = url;
		}

		public HttpStatusCode StatusCode { get; private set; }

		public string Error { get; private set; }

		public string Url { get; private set; }
	}
}
