/*
 * Focuses on the first item with the visit_friends config id, waits one second, then opens the
 * friends list popup, all within one error-catching coroutine chain.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class ShowMeVisitFriendsCommand : ShowMeIsoItemCommand
	{
		[Inject] public IScheduler Scheduler { private get; set; }
		
		public override void Execute()
		{
			var boat = IsoItemStateService.CurrentIsoItems.FirstOrDefaultWithConfigId("visit_friends");

			Coroutines.Coroutines.ContinueWith(
					Coroutines.Coroutines.ContinueWith(
						Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Empty(), () =>
						{
							FocusOnItem(boat);
						}), () => AwaitConstants.WaitOneSecond),
					() =>
					{
						InjectionService.Inject<OpenFriendsListPopupCommand>(new OpenFriendsListPopupCommand()).Execute();
					})
				.StartAndCatch();
		}
	}
}
