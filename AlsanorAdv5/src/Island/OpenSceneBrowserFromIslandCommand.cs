using Alsanor.Adv5.Core;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Opens the scene browser over the island, growing from the button that was tapped: on the
	/// given chapter, or on the latest one. The travel form asks for the travel (volume) screen,
	/// which opens on the latest chapter's cards while the volume browser is not built.
	/// </summary>
	public class OpenSceneBrowserFromIslandCommand : ICommand
	{
		private readonly RectTransform origin;
		private readonly int chapterNumber;

		[Inject]
		public PopupLoader PopupLoader { private get; set; }

		public OpenSceneBrowserFromIslandCommand(RectTransform origin)
		{
			this.origin = origin;
		}

		public OpenSceneBrowserFromIslandCommand(RectTransform origin, int chapterNumber)
		{
			this.origin = origin;
			this.chapterNumber = chapterNumber;
		}

		public OpenSceneBrowserFromIslandCommand(RectTransform origin, bool showTravelScreen)
		{
			this.origin = origin;
		}

		public void Execute()
		{
			PopupLoader.Load<SceneBrowserRoot, SceneBrowserController>(true, controller => controller.Init(origin, chapterNumber))
				.StartAndCatch();
		}
	}
}
