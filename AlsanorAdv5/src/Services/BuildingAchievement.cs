/*
 * Reports achievement progress as the number of the player's iso items whose config is in the
 * Building category. Items without a config are skipped.
 */
using System.Linq;

namespace Alsanor.Adv5.Services
{
	public class BuildingAchievement : IIncrementalAchievement
	{
		[Inject]
		public IsoItemStateService IsoItemStateService { get; private set; }

		public string GetId ()
		{
			return string.Empty;
		}

		public int GetProgress ()
		{
			// Buildings the player owns, finished or under construction.
			return IsoItemStateService.PlayerIsoItems.Count (isoItem => isoItem.Config != null && isoItem.Config.Category == IsoItemCategory.Building);
		}
	}
}
