/*
 * Opens the scene browser from the island through the overload that takes a flag, set to true here
 * instead of a chapter number, and passes the given rect transform along.
 */
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public class ShowMeSceneBrowserTravelScreenCommand : ICommand
	{
		private readonly RectTransform rectTransform;

		[Inject]
		public InjectionService InjectionService { private get; set; }

		public ShowMeSceneBrowserTravelScreenCommand(RectTransform rectTransform)
		{
			this.rectTransform = rectTransform;
		}

		public void Execute()
		{
			InjectionService.Inject<OpenSceneBrowserFromIslandCommand>(
				new OpenSceneBrowserFromIslandCommand(rectTransform, true)).Execute();
		}
	}
}
