/*
 * Star box popup command fixed to false for its second constructor argument.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public class ShowMeStarboxCommand : OpenStarBoxPopupCommand
	{
		public ShowMeStarboxCommand(RectTransform origin) : base(origin, false)
		{
		}
	}
}
