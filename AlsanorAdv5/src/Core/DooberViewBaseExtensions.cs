/*
 * Converts a resource amount into a particle count: one per unit up to MaxAmount, above that the
 * value of the last key exceeded, capped at 100.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public static class DooberViewBaseExtensions
	{
		public static int GetDooberParticleAmountByResourceAmount(this DooberViewBase doober)
		{
			return GetDooberParticleAmountByResourceAmount(doober, doober.DooberResource.Amount);
		}
		
		/// <summary>
		/// Keys must enumerate ascending. MaxAmount 10, map {20:12, 50:15}: 15 gives 10, 30 gives
		/// 12 by early return, which skips the cap; 60 gives 15.
		/// </summary>
		public static int GetDooberParticleAmountByResourceAmount(this DooberViewBase doober, int resourceAmount)
		{
			var amount = Mathf.Min(resourceAmount, doober.MaxAmount);

			if (doober.ResourceToDooberAmountMap.Dictionary != null && resourceAmount > doober.MaxAmount)
			{
				foreach (var particleAmountItem in doober.ResourceToDooberAmountMap.Dictionary)
				{
					if (resourceAmount > particleAmountItem.Key)
					{
						amount = particleAmountItem.Value;
					}
					else return amount;
				}
			}

			return Mathf.Min(amount, 100);
		}
	}
}
