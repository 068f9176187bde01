/*
 * Parses, orders and prints semantic versions. TryParse matches the text against one pattern and
 * passes the groups to the constructor, and Parse throws where TryParse returns false. CompareTo
 * checks major, minor and patch, then applies the prerelease rule. Equals, == and GetHashCode also
 * take the build into account. Instances never change once built.
 */
using System;
using System.Text.RegularExpressions;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// A semantic version, major.minor.patch[-prerelease][+build]. Versions compare by their numbers, then a
	/// version with a prerelease tag before the same version without one; the build part does not count.
	/// </summary>
	public sealed class SemVersion : IComparable<SemVersion>, IComparable, IEquatable<SemVersion>
	{
		/// <summary>
		/// Allows surrounding whitespace, a leading "v", one to four numbers and optional "-" and
		/// "+" tags made of letters, digits, hyphens and dots, for example " v1.2.3-rc.1+42 ".
		/// </summary>
		private static readonly Regex pattern = new Regex (
			@"^\s*v?(?<major>\d+)(\.(?<minor>\d+))?(\.(?<patch>\d+))?(\.(?<revision>\d+))?(-(?<pre>[0-9A-Za-z\-\.]+))?(\+(?<build>[0-9A-Za-z\-\.]+))?\s*$",
			RegexOptions.CultureInvariant);

		public SemVersion (int major, int minor = 0, int patch = 0, string prerelease = "", string build = "")
		{
			if (major < 0 || minor < 0 || patch < 0)
			{
				throw new ArgumentOutOfRangeException ("major", "version numbers can not be negative");
			}
			Major = major;
			Minor = minor;
			Patch = patch;
			Prerelease = prerelease ?? "";
			Build = build ?? "";
		}

		/// <summary>
		/// The same numbers as the .NET version (its revision, if set, becomes the build part).
		/// </summary>
		public SemVersion (System.Version version)
			: this (version.Major, Math.Max (version.Minor, 0), Math.Max (version.Build, 0), "", version.Revision > 0 ? version.Revision.ToString () : "")
		{
		}

		public int Major { get; private set; }
		public int Minor { get; private set; }
		public int Patch { get; private set; }
		public string Prerelease { get; private set; }
		public string Build { get; private set; }

		public static SemVersion Parse (string version)
		{
			SemVersion result;
			if (!TryParse (version, out result))
			{
				throw new FormatException ("not a semantic version: '" + version + "'");
			}
			return result;
		}

		/// <summary>
		/// Missing minor and patch numbers count as 0 ("2.1" is 2.1.0); a fourth number becomes the build part.
		/// </summary>
		public static bool TryParse (string version, out SemVersion result)
		{
			result = null;
			if (version == null)
			{
				return false;
			}
			var match = pattern.Match (version);
			if (!match.Success)
			{
				return false;
			}
			int major, minor = 0, patch = 0;
			// This also rejects numbers too large for int, such as "99999999999", returning false
			// instead of throwing; groups that are absent leave minor and patch at 0.
			if (!int.TryParse (match.Groups["major"].Value, out major)
				|| (match.Groups["minor"].Success && !int.TryParse (match.Groups["minor"].Value, out minor))
				|| (match.Groups["patch"].Success && !int.TryParse (match.Groups["patch"].Value, out patch)))
			{
				return false;
			}
			string build = match.Groups["build"].Success ? match.Groups["build"].Value : match.Groups["revision"].Value;
			result = new SemVersion (major, minor, patch, match.Groups["pre"].Value, build);
			return true;
		}

		public int CompareTo (SemVersion other)
		{
			if (ReferenceEquals (other, null))
			{
				// A null other sorts first, and because CompareTo(object) casts with as, any
				// object that is not a SemVersion also yields 1.
				return 1;
			}
			int result = Major.CompareTo (other.Major);
			if (result == 0) result = Minor.CompareTo (other.Minor);
			if (result == 0) result = Patch.CompareTo (other.Patch);
			if (result == 0) result = ComparePrerelease (Prerelease, other.Prerelease);
			return result;
		}

		public int CompareTo (object obj)
		{
			return CompareTo (obj as SemVersion);
		}

		private static int ComparePrerelease (string a, string b)
		{
			if (a == b) return 0;
			// An empty tag marks a release, so "1.0.0-rc.1" sorts before "1.0.0".
			if (a.Length == 0) return 1;
			if (b.Length == 0) return -1;
			var partsA = a.Split ('.');
			var partsB = b.Split ('.');
			for (int i = 0; i < Math.Min (partsA.Length, partsB.Length); i++)
			{
				int numberA, numberB;
				bool isNumberA = int.TryParse (partsA[i], out numberA);
				bool isNumberB = int.TryParse (partsB[i], out numberB);
				// Numeric identifiers compare by value and sort before alphanumeric ones; two
				// alphanumeric ones compare ordinally. So "rc.2" < "rc.10" and "1" < "alpha".
				int result = isNumberA && isNumberB ? numberA.CompareTo (numberB)
					: isNumberA ? -1
					: isNumberB ? 1
					: string.CompareOrdinal (partsA[i], partsB[i]);
				if (result != 0) return result;
			}
			// When every shared identifier is equal, the longer tag sorts later: "alpha" <
			// "alpha.1".
			return partsA.Length.CompareTo (partsB.Length);
		}

		public bool Equals (SemVersion other)
		{
			// Build counts here but not in CompareTo, so "1.0.0+a" and "1.0.0+b" compare as 0 yet
			// are not equal.
			return !ReferenceEquals (other, null) && CompareTo (other) == 0 && Build == other.Build;
		}

		public override bool Equals (object obj)
		{
			return Equals (obj as SemVersion);
		}

		public override int GetHashCode ()
		{
			return ((Major * 397 ^ Minor) * 397 ^ Patch) * 397 ^ Prerelease.GetHashCode () ^ Build.GetHashCode ();
		}

		public override string ToString ()
		{
			// All three numbers are always printed, so Parse("2.1").ToString() gives "2.1.0".
			string text = Major + "." + Minor + "." + Patch;
			if (Prerelease.Length > 0) text += "-" + Prerelease;
			if (Build.Length > 0) text += "+" + Build;
			return text;
		}

		public static bool operator == (SemVersion a, SemVersion b)
		{
			return ReferenceEquals (a, null) ? ReferenceEquals (b, null) : a.Equals (b);
		}

		public static bool operator != (SemVersion a, SemVersion b)
		{
			return !(a == b);
		}
	}
}
