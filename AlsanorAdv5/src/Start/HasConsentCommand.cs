/*
 * Yields whether consent has ever been recorded. The last-consent time held by MetaStateService is
 * checked first, and if it is set the result is true at once. Otherwise the time is loaded from
 * ConsentStateService and tested in the same way.
 */
using System.Collections.Generic;
using System;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Start
{
	public class HasConsentCommand : IResultCommandAsync<bool>
	{
		[Inject] public MetaStateService MetaStateService { private get; set; }
		[Inject] public ConsentStateService ConsentStateService { private get; set; }
		
		public IEnumerator<bool> Execute()
		{
			bool hasConsent = HasConsent( MetaStateService.GetLastConsent() );

			if( hasConsent )
			{
				return Coroutines.Coroutines.Yield( true );
			}

			return ConsentStateService.LoadLastConsent().ContinueWith( ( lastConsent ) => HasConsent( lastConsent ) );
		}

		bool HasConsent( DateTime lastConsent )
		{
			// DateTime.MinValue means no consent was recorded. Any other time, however old, counts
			// as consent.
			return lastConsent != DateTime.MinValue;
		}
	}
}
