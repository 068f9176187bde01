/*
 * Derives a phase's incubation step count from its dots.
 */
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
	public static class BirdPhaseConfigExtension
	{
		public static int GetIncubationStepAmount(this BirdPhaseConfig config)
		{
			// Equals (Dots + 1) × BarsPerDot, so Dots = 2 gives three dots' worth of bars.
			return config.Dots * LandmarkConstants.BarsPerDot + LandmarkConstants.BarsPerDot;
		}
	}
}
