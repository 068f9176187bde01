/*
 * Synchronously initialises the injected Soomla service, which must be injected before Execute.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
	public class InitSoomlaServiceCommand : ICommand
	{
		[Inject]
		public Alsanor.Adv5.Services.ISoomlaService SoomlaService { private get; set; }

		public void Execute()
		{
			SoomlaService.Init();
		}
	}
}
