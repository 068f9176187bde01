/*
 * All-or-nothing achievement: 0 with no current season or with fewer than 7 collected currency,
 * otherwise 100; for example, 6 gives 0 and 7 gives 100.
 */
namespace Alsanor.Adv5.Services
{
	public class SeasonalAchievement : IAchievement
	{
		[Inject]
		public SeasonalStateService SeasonalStateService { get; private set; }

		public string GetId ()
		{
			return string.Empty;
		}

		public float GetProgress ()
		{
			if (SeasonalStateService.CurrentSeason.HasNothing)
			{
				return 0.0f;
			}

			if (SeasonalStateService.CurrentSeason.Value.CollectedCurrency < 7)
			{
				return 0.0f;
			}

			return 100.0f;
		}
	}
}
