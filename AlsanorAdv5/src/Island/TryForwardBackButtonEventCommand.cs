/*
 * Passes a back-button press to one scene controller and tells the caller whether it was handled.
 * The result is true only when that controller is loaded, implements IBackButtonHandler and has an
 * active scene root; otherwise false lets the caller handle the press some other way.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class TryForwardBackButtonEventCommand : IResultCommand<bool>
	{
		private Type targetSceneControllerType;

		public TryForwardBackButtonEventCommand(Type targetSceneControllerType)
		{
			this.targetSceneControllerType = targetSceneControllerType;
		}

		[Inject]
		public SceneLoader SceneLoader { private get; set; }

		public bool Execute()
		{
			if (SceneLoader.HasControllerLoaded(targetSceneControllerType))
			{
				var targetSceneController = SceneLoader.GetLoadedController(targetSceneControllerType);
				// activeSelf checks the root's own flag, so a loaded but hidden scene does not
				// take the press.
				if (targetSceneController is IBackButtonHandler && targetSceneController.GetSceneRoot().gameObject.activeSelf)
				{
					((IBackButtonHandler)targetSceneController).OnBackButton();
					return true;
				}
			}
			return false;
		}
	}
}
