/*
 * Implements the tracking parameter provider contract, but AddParametersTo leaves the passed
 * dictionary unchanged.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
	public class AdjustParameterProvider : IParameterProvider
	{
		[Inject, UsedImplicitly] public IAdjustService AdjustService { private get; set; }

		public void AddParametersTo(Dictionary<string, object> data) { }
	}
}
