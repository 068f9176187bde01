/*
 * Opens the scene browser from the island at the latest chapter number read from the scene state,
 * passing the given rect transform along.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class ShowMeSceneBrowserLatestSceneCommand : ICommand
	{
		private readonly RectTransform rectTransform;

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		public ShowMeSceneBrowserLatestSceneCommand(RectTransform rectTransform)
		{
			this.rectTransform = rectTransform;
		}

		public void Execute()
		{
			var latestChapterNumber = SceneStateService.GetLatestChapterNumber();

			InjectionService.Inject<OpenSceneBrowserFromIslandCommand>(
				new OpenSceneBrowserFromIslandCommand(rectTransform, latestChapterNumber)).Execute();
		}
	}
}
