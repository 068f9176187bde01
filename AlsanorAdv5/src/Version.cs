using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class Version {
    /// <summary>
    /// The version number, e.g. 4.86.1
    /// </summary>
    public abstract string Number { get; }

    /// <summary>
    /// Nullary constructor used to create singleton-ish version values in sub-classes.
    /// </summary>
    protected Version() { }

    /// <summary>
    /// Compare two version strings.
    /// </summary>
    /// <param name="a">version string</param>
    /// <param name="b">version string</param>
    /// <returns>less than zero if a is earlier than b, zero if they are the same, and greater than zero if b is
    /// earlier than a.</returns>
    public static int Compare(string a, string b) {
        // Missing or non-numeric pieces become 0, so "5.x" parses as 5.0 and an empty string as 0.
        var a_ints = VersionStringToInts(a);
        var b_ints = VersionStringToInts(b);

        // Loops over the longer array; the shorter one is padded with zeros, so "5.4" equals
        // "5.4.0" and compares below "5.4.1".
        for (var i = 0; i < Mathf.Max(a_ints.Length, b_ints.Length); i++) {
            // Pieces compare as integers, not text, so "5.10" is later than "5.9".
            if (VersionPiece(a_ints, i) < VersionPiece(b_ints, i)) {
                return -1;
            }
            if (VersionPiece(a_ints, i) > VersionPiece(b_ints, i)) {
                return 1;
            }
        }

        // If we're here, they're the same!
        return 0;
    }

    /// <summary>
    /// Reading past the end yields 0, which is what lets versions of different lengths compare
    /// equal.
    /// </summary>
    private static int VersionPiece(IList<int> versionInts, int pieceIndex) {
        return pieceIndex >= versionInts.Count ? 0 : versionInts[pieceIndex];
    }

    private static int[] VersionStringToInts(string version) {
        int piece;
        // TryParse failure maps to 0 rather than throwing, so "5.4.1-beta" compares as 5.4.0.
        return (from v in version.Split('.') select int.TryParse(v, out piece) ? piece : 0).ToArray();
    }
}
