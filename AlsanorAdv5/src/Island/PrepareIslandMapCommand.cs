/*
 * Prepares the island map content controller by initializing its movement interaction, then its
 * touch interaction, each time the command executes.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandMap;

namespace Alsanor.Adv5.Island
{
	public class PrepareIslandMapCommand : ICommand
	{
		public PrepareIslandMapCommand() {}

		[Inject]
		public IslandMapContentController IslandMapContentController
		{
			private get;
			set;
		}

		public void Execute()
		{
			IslandMapContentController.InitMovementInteraction();
			IslandMapContentController.InitTouchInteraction();
		}
	}
}
