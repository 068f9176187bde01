/*
 * Inspector data for a region item: its tint, the locked and unlocked mask sprites, and the
 * selection grid.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The view representation for region iso items inside the simulation
    /// </summary>
	public class IsoItemRegionView : IsoItemView
	{
		public Color TintColor;
		public SpriteRenderer RegionMaskLocked;
		public SpriteRenderer RegionMaskUnlocked;
		
		public SelectionViewGridSize SelectionGrid;
	}
}
