/*
 * Base for show-me commands that focus on a placed item. The default Execute picks the first
 * current item with the given config id and hands it to FocusOnItem, which subclasses also reuse.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class ShowMeIsoItemCommand : ICommand
	{
		/// <summary>
		/// Stays null with the parameterless constructor, which the subclasses use while overriding
		/// Execute.
		/// </summary>
		private readonly string IsoItemId;

		public ShowMeIsoItemCommand() { }

		public ShowMeIsoItemCommand(string isoItemId)
		{
			IsoItemId = isoItemId;
		}
		
		[Inject] public IsoItemStateService IsoItemStateService { protected get; set; }

		[Inject] public InjectionService InjectionService { protected get; set; }

		public virtual void Execute()
		{
			var isoItemToFocusOn = IsoItemStateService.CurrentIsoItems.FirstOrDefaultWithConfigId(IsoItemId);
			FocusOnItem(isoItemToFocusOn);
		}

		protected void FocusOnItem(IsoItemState isoItemToFocusOn)
		{
			InjectionService.Inject<FocusIsoItemCommand>(new FocusIsoItemCommand(isoItemToFocusOn, 0.2f, 0.5f, 0.5f))
				.Execute();
		}
	}
}
