/*
 * Turns touch input on the island map content controller on or off, depending on the flag given at
 * construction. GoToIslandCommand uses it to disable touch during an island switch and restore it
 * afterwards.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandMap;

namespace Alsanor.Adv5.IslandMap
{
	public class SetIslandMapTouchInputActiveCommand : ICommand
	{
		bool isActive;

		public SetIslandMapTouchInputActiveCommand(bool isActive)
		{
			this.isActive = isActive;
		}

		[Inject]
		public IslandMapContentController IslandMapContentController
		{
			private get;
			set;
		}

		public void Execute()
		{
			if (isActive)
			{
				IslandMapContentController.EnableTouchInput();
			}
			else
			{
				IslandMapContentController.DisableTouchInput();
			}
		}
	}
}
