using System;
using System.Security.Cryptography;
using System.Text;

namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// Checks the server's signature of a config body with the game's public key (RSA, base64 DER or PEM), so a
	/// config that was not signed by the server is refused.
	/// </summary>
	public class SbsConfigValidation : ISbsConfigValidation
	{
		public static readonly SbsConfigValidation singleton = new SbsConfigValidation ();

		public bool VerifySBSResponse (string body, string signature, string signatureAlgo, string publicKey)
		{
			if (body == null || string.IsNullOrEmpty (signature) || string.IsNullOrEmpty (publicKey))
			{
				return false;
			}
			HashAlgorithmName hash;
			if (!TryGetHash (signatureAlgo, out hash))
			{
				return false;
			}
			try
			{
				using (var rsa = RSA.Create ())
				{
					ImportKey (rsa, publicKey);
					return rsa.VerifyData (Encoding.UTF8.GetBytes (body), Convert.FromBase64String (signature), hash, RSASignaturePadding.Pkcs1);
				}
			}
			catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// "SHA256withRSA", "RS256", "rsa-sha256", ...: the hash named in it; no name means SHA-256.
		/// </summary>
		private static bool TryGetHash (string signatureAlgo, out HashAlgorithmName hash)
		{
			string name = (signatureAlgo ?? string.Empty).ToUpperInvariant ().Replace ("-", string.Empty);
			if (name.Length == 0 || name.Contains ("SHA256") || name == "RS256")
			{
				hash = HashAlgorithmName.SHA256;
			}
			else if (name.Contains ("SHA512") || name == "RS512")
			{
				hash = HashAlgorithmName.SHA512;
			}
			else if (name.Contains ("SHA384") || name == "RS384")
			{
				hash = HashAlgorithmName.SHA384;
			}
			else if (name.Contains ("SHA1"))
			{
				hash = HashAlgorithmName.SHA1;
			}
			else
			{
				hash = default(HashAlgorithmName);
				return false;
			}
			return true;
		}

		private static void ImportKey (RSA rsa, string publicKey)
		{
			if (publicKey.Contains ("-----BEGIN"))
			{
				rsa.ImportFromPem (publicKey);
				return;
			}
			int read;
			byte[] der = Convert.FromBase64String (publicKey.Trim ());
			try
			{
				rsa.ImportSubjectPublicKeyInfo (der, out read);
			}
			catch (CryptographicException)
			{
				rsa.ImportRSAPublicKey (der, out read);
			}
		}
	}
}
