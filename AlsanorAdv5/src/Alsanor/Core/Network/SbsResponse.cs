using System;
using System.Collections.Generic;
using System.Net;

namespace Alsanor.Core.Network
{
	/// <summary>
	/// The server's answer: status, body text and headers. A response made from an exception
	/// carries status 0 and the error, so failures can travel down a chain like answers.
	/// </summary>
	public class SbsResponse
	{
		public HttpStatusCode StatusCode { get; private set; }
		public string BodyString { get; private set; }
		public Dictionary<string, string> Headers { get; private set; }
		public Exception Error { get; private set; }

		public SbsResponse(HttpStatusCode statusCode, string body, Dictionary<string, string> headers = null)
		{
			StatusCode = statusCode;
			BodyString = body ?? string.Empty;
			Headers = headers ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		public SbsResponse(Exception error) : this((HttpStatusCode)0, string.Empty)
		{
			Error = error;
		}

		public string ETag
		{
			get
			{
				string etag;
				return Headers.TryGetValue("ETag", out etag) ? etag : null;
			}
		}

		/// <summary>
		/// True for a failed send and for every status outside 2xx.
		/// </summary>
		public bool HasError()
		{
			int status = (int)StatusCode;
			return Error != null || status < 200 || status > 299;
		}
	}
}
