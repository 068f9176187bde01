/*
 * Feature trigger with a CanTrigger check and a Trigger action.
 */
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
	public interface IFeatureTrigger 
	{
		bool CanTrigger();
		void Trigger();
	}
}
