using System;
using System.Security.Cryptography;
using System.Text;

namespace Alsanor.AbTesting.CustomAssignments.Common
{
	/// <summary>
	/// Puts a user in a group of a test by weight, the same group every time: the user id and the test name are
	/// hashed into a number that picks the group.
	/// </summary>
	public static class AbTestAssignment
	{
		/// <summary>
		/// The index of the group, given the groups' weights (at least one weight above 0).
		/// </summary>
		public static int Assign (string userId, string testName, params int[] weights)
		{
			if (weights == null || weights.Length == 0)
			{
				throw new ArgumentException ("a test needs at least one group", "weights");
			}
			long total = 0;
			foreach (int weight in weights)
			{
				total += Math.Max (weight, 0);
			}
			if (total == 0)
			{
				throw new ArgumentException ("a test needs a group with a weight above 0", "weights");
			}

			byte[] hash;
			using (var sha = SHA256.Create ())
			{
				hash = sha.ComputeHash (Encoding.UTF8.GetBytes (testName + ":" + userId));
			}
			long bucket = (long) (BitConverter.ToUInt32 (hash, 0) % (ulong) total);
			for (int i = 0; i < weights.Length; i++)
			{
				bucket -= Math.Max (weights[i], 0);
				if (bucket < 0)
				{
					return i;
				}
			}
			return weights.Length - 1;
		}
	}
}
