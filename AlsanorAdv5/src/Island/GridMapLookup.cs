/*
 * Sparse map from x, then y, to an IsoItemState. A cell must be created before it can be assigned,
 * and reading an absent cell yields null instead of throwing.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class GridMapLookup
	{
		private readonly Dictionary<int, Dictionary<int, IsoItemState>> grid;

		public GridMapLookup()
		{
			grid = new Dictionary<int, Dictionary<int, IsoItemState>>();
		}

		public IsoItemState this[int x,int y]
		{
			get
			{
				Dictionary<int, IsoItemState> yLookup;
				IsoItemState value;
				// Null means either a missing cell or an empty created one, so use
				// ContainsPosition to tell them apart.
				return grid.TryGetValue(x, out yLookup) && yLookup.TryGetValue(y, out value) ? value : null;
			}
			set
			{
				if(ContainsPosition(x, y))
				{
					grid[x][y] = value;
				}
				else
				{
					throw new Exception(string.Format("Position [{0}/{1}] not initialized", x,y));
				}
			}
		}

		public void CreatePosition(int x, int y)
		{
			if(!grid.ContainsKey(x))
			{
				grid[x] = new Dictionary<int, IsoItemState>();
			}

			// Calling this on an existing cell resets its item to null.
			grid[x][y] = null;
		}

		public bool ContainsPosition(int x, int y)
		{
			return grid.ContainsKey(x) && grid[x].ContainsKey(y);
		}

		public void Clear()
		{
			grid.Clear();
		}
	}
}
