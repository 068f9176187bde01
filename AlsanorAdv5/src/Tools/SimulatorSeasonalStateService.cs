/*
 * A settable flag decides whether star boxes have an iso item. The items offered are always a
 * fresh one-item list whose item has id "seasonal".
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tools
{
	public class SimulatorSeasonalStateService: SeasonalStateService
	{
		public bool DropStarboxItems { get; set; }

		public override bool HasStarBoxIsoItem()
		{
			return DropStarboxItems;
		}

		public override List<IsoItemConfig> GetStarBoxIsoItems()
		{
			List<IsoItemConfig> isoItemConfigs = new List<IsoItemConfig>();
			isoItemConfigs.Add(new IsoItemConfig {Id = "seasonal"});
			return isoItemConfigs;
		}
	}
}
