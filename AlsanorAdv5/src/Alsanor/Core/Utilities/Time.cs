using System;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// The device's clock as Unix time.
	/// </summary>
	public static class Time
	{
		private static readonly DateTime Epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds since 1970-01-01 UTC, with their fraction.
		/// </summary>
		public static double EpochTime ()
		{
			return (DateTime.UtcNow - Epoch).TotalSeconds;
		}
	}
}
