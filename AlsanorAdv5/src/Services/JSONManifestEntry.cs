/*
 * Serializable record of one asset bundle's manifest data (checksum, name, hash, size and download
 * URL), kept in short-named fields and exposed read-only through IBundleInfo.
 */
using System;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	[Serializable]
	public class JSONManifestEntry : IBundleInfo
	{
		[SerializeField] uint c;
		[SerializeField] string f;
		[SerializeField] string h;
		[SerializeField] uint s;
		[SerializeField] string u;

		/// <summary>
		/// Sets only the name; the checksum and size stay 0 and the hash and URL stay null.
		/// </summary>
		public JSONManifestEntry(string basename)
		{
			f = basename;
		}

		public JSONManifestEntry(uint crc, string[] dependencies, string basename, string hash, uint size, string url)
		{
			c = crc;
			f = basename;
			h = hash;
			s = size;
			u = url;
		}

		public string Name
		{
			get { return f; }
		}

		public string Url
		{
			get { return u; }
		}

		public Hash128 Hash128
		{
			// Parses the stored hash string again on every access.
			get { return Hash128.Parse(h); }
		}

		public string Hash
		{
			get { return h; }
		}

		public uint CRC
		{
			get { return c; }
		}

		public uint Size
		{
			get { return s; }
		}

		public string Variant
		{
			// Bundle variants are not used, so this is always empty.
			get { return string.Empty; }
		}
	}
}
