using System;
using System.Security.Cryptography;
using System.Text;

namespace Alsanor.Core.Network
{
	/// <summary>
	/// Builds the parts of a signed SBS request: the text to sign (verb, content hash and type,
	/// the SBS headers and the path, one per line), its HMAC-SHA256 with the user's password, and
	/// the authorization header that carries the device id with the signature.
	/// </summary>
	public static class SbsSigningHandler
	{
		public static string BuildStringToSign(HttpMethod method, string contentMd5, string contentType, string sbsId, string userId, string path, DateTime timeStamp)
		{
			return string.Join("\n", new[]
			{
				method.ToString(),
				contentMd5 ?? string.Empty,
				contentType ?? string.Empty,
				"x-sbs-date:" + FormatDate(timeStamp),
				"x-sbs-id:" + sbsId,
				"x-sbs-user-id:" + userId,
				path
			});
		}

		public static string BuildSignature(string password, string stringToSign)
		{
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(password ?? string.Empty)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
			}
		}

		public static string BuildAuthorizationHeader(string deviceId, string signature)
		{
			return string.Format("SBS {0}:{1}", deviceId, signature);
		}

		/// <summary>
		/// The date as sent in the x-sbs-date header (RFC 1123 with a numeric zone).
		/// </summary>
		public static string FormatDate(DateTime timeStamp)
		{
			return timeStamp.ToString("R").Replace("GMT", "-0000");
		}
	}
}
