/*
 * Spends currency, if needed, to rename the player. It returns the missing currency when the
 * player can't afford the cost, and CostConfig.Empty on success.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class TryBuyJuneNameChangeCommand: IResultCommand<CostConfig>
	{
		private readonly CostConfig cost;
		private readonly string newName;

		[Inject] public IGameStateService GameStateService { private get; set; }

		[Inject] public CurrencyStateService CurrencyStateService { private get; set; }

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject] public HudViewControllerService HudViewControllerService { private get; set; }

		[Inject] public IScheduler Scheduler { private get; set; }

		public TryBuyJuneNameChangeCommand(CostConfig cost, string newName)
		{
			this.cost = cost;
			this.newName = newName;
		}

		public CostConfig Execute()
		{
			// The affordability check uses the passed cost. The save step below checks the free
			// rename state again before deducting.
			if (!CurrencyStateService.CanBuy(cost))
			{
				return CurrencyStateService.GetMissingCurrency(cost);
			}

			GameStateService.Save(() =>
			{
				if (!PlayerProfileStateService.HasFreeNameChange())
				{
					CurrencyStateService.RemoveCurrency(cost);
				}

				PlayerProfileStateService.ChangeName(newName);
			});
			GameStateService.ForceSaveGameState();

			// Refreshes the diamond HUD after the balance may have changed.
			HudViewControllerService.GetController(ResourceType.Diamond).UpdateResource(true);

			return CostConfig.Empty;
		}
	}
}
