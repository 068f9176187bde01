/*
 * Gives each batched iso item a named sorting layer that is shared by every item whose sprite uses
 * the same texture, and caches the choice per texture instance ID. Decoration items from the
 * decoration shop take layer indices counting down from the top, while other items count up from
 * the bottom. The number of layers is read once, on the first batched request, from Unity's
 * sorting layers whose names contain the group name. LogSortingLayerUsage prints the mapping in CI
 * and warns when more textures were mapped than layers exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class IsoItemSortingController
	{
		private readonly Log Log = Log.Logger<IsoItemViewController>();

		private int MaxLayerCount;

		private int topCount;
		private int bottomCount;

		private readonly Dictionary<int, string> defaultSortingMap = new Dictionary<int, string>(); 

	    public IsoItemSortingController()
	    {
	        
	    }
	    
		public string GetSortingLayer(IsoItemState IsoItem, Sprite sprite)
		{
			// Items that don't use batched sorting, have no sprite, or set a nonzero order
			// override get the default layer and are never cached.
			if (!IsoItem.Config.Category.UseBatchedSorting() || sprite == null || IsoItem.Config.SortingOrderOverride != 0)
			{
				return IsoItemSortingOrder.SortingLayerDefault;
			}

			SetAvailableSortingLayers();

			return GetSharedSortingLayerByAtlasID(IsoItem, sprite.texture.GetInstanceID());
		}

		private string GetSharedSortingLayerByAtlasID(IsoItemState IsoItem, int atlasID)
		{
			if (defaultSortingMap.ContainsKey(atlasID))
			{
				return defaultSortingMap[atlasID];
			}
			
			var layerIndex = -1;

			if (IsoItem.Config.Category == IsoItemCategory.Decoration && IsoItem.Config.ShopCategory == ShopCategory.Decoration)
			{
				// Post-decrement: with 10 group layers, the first decoration texture gets 10 and
				// the next gets 9.
				layerIndex = topCount--;;
			}
			else if (bottomCount < topCount)
			{
				// Pre-increment, so the first other texture gets 1. This branch only runs while
				// bottomCount is below topCount; otherwise layerIndex stays -1.
				layerIndex = ++bottomCount;
			}

			var layerName = string.Format(IsoItemSortingOrder.SortingLayerGroupPattern, layerIndex);

			defaultSortingMap[atlasID] = layerName;
			return layerName;
		}

		private void SetAvailableSortingLayers()
		{
			// Zero means the layers have not been counted yet, so the count repeats on each call
			// while no layer matches.
			if (MaxLayerCount == 0)
			{
				MaxLayerCount = SortingLayer.layers.Count(layername => layername.name.Contains(IsoItemSortingOrder.SortingLayerGroup));
				topCount = MaxLayerCount;
			}
		}

		public void LogSortingLayerUsage()
		{
			if (AppEnvironment.GetCurrent() == AppEnvironment.CI)
			{
				foreach (var atlasID in defaultSortingMap.Keys)
				{
					Log.Debug("{0} - {1}", atlasID,defaultSortingMap[atlasID]);
				}
				Log.Debug("   {0}/{1}", defaultSortingMap.Count, MaxLayerCount);
			}

			if (defaultSortingMap.Count > MaxLayerCount)
			{
				Log.Warn("Sorting Layer Count {0} exceeded avaiable amount {1}! This will affect Iso Item Batching!",defaultSortingMap.Count, MaxLayerCount);
			}
		}
		
		
    }
	/// <summary>
	/// Fixed sorting orders, offsets and layer names shared by the iso item renderers.
	/// </summary>
	public static class IsoItemSortingOrder
	{		

		public static readonly int GroundSortingOrder = 1;
		public static readonly int ShadowSortingOrder = 10;
		
		public static readonly int SelectedItemSortingOrder = 600;
		public static readonly int UnselectedItemSortingOrder = 12;
		
		public static readonly int ConstructionBack = -1;
		public static readonly int Animation = 0;		
		public static readonly int ConstructionFront = 2;
		public static readonly int ConstructionGlow = 3;
		public static readonly int ConstructionBow = 4;
		public static readonly int ConstructionBowAnimation = 5;
		public static readonly int ConstructionParticles = 6;
		
		public static readonly int SelectionBelowOffset = -2, SelectionAboveOffset = 8, SelectionShadowOffset = -5;

		public static readonly string SortingLayerDefault = "Default";
		public static readonly string SortingLayerSelected = "iso-selected";
		public static readonly string SortingLayerGroup = "iso-group";
		/// <summary>
		/// Index 3 formats to "iso-group3".
		/// </summary>
		public static readonly string SortingLayerGroupPattern = SortingLayerGroup + "{0}";
		
	
	}
}
