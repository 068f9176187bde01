/*
 * Loads the BlurRoot scene additively through the injected SceneLoader, typed to BlurController,
 * and returns the coroutine from Coroutines.Start for the caller to run.
 */
using System.Collections;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Start
{
	/// <summary>
	/// Initializes the BlurController.
	/// </summary>
	public class InitBlurControllerCommand : ICommandAsync
	{
		[Inject]
		public SceneLoader SceneLoader { private get; set; }

		public IEnumerator Execute()
		{
			return Alsanor.Coroutines.Coroutines.Start<BlurController>(SceneLoader.Load<BlurController>(typeof(BlurRoot), LoadSceneMode.Additive, false));
		}
	}
}
