/*
 * Records consent at the current moment. UtcNow is read once, and that same instant is written
 * into meta state through GameStateService.Save and into ConsentStateService. Both places that
 * HasConsentCommand checks therefore agree.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
	public class UpdateConsentCommand : ICommand
	{
		[Inject] public MetaStateService MetaStateService { private get; set; }
		[Inject] public IScheduler Scheduler { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }
		[Inject] public ConsentStateService ConsentStateService { private get; set; }

		public void Execute()
		{
			DateTime utcNow = Scheduler.UtcNow;

			GameStateService.Save( () => MetaStateService.SetLastConsent( utcNow ) );
			ConsentStateService.Update( utcNow );
		}
	}
}
