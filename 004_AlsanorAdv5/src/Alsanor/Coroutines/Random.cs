using System;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// Shared random numbers for routines (delays, picks). One generator for the process, seeded from the clock.
	/// </summary>
	public static class Random
	{
		private static readonly System.Random generator = new System.Random (Environment.TickCount);

		/// <summary>
		/// A number from 0 up to, not including, maxValue.
		/// </summary>
		public static int Next (int maxValue)
		{
			return generator.Next (maxValue);
		}

		public static int Next (int minValue, int maxValue)
		{
			return generator.Next (minValue, maxValue);
		}

		/// <summary>
		/// A number from 0 up to, not including, 1.
		/// </summary>
		public static float NextFloat ()
		{
			return (float) generator.NextDouble ();
		}
	}
}
