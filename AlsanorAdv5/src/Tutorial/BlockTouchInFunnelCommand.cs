using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Blocks touches in the funnel again after UnblockTouchInFunnelCommand; the overlay scene is
	/// loaded when it is not loaded yet.
	/// </summary>
	public class BlockTouchInFunnelCommand : ICommandAsync
	{
		[Inject] public SceneLoader SceneLoader { private get; set; }

		public IEnumerator Execute()
		{
			return SceneLoader.Load<FunnelTouchOverlayController>(typeof(FunnelTouchOverlayRoot), LoadSceneMode.Additive, false, true)
				.ContinueWith(controller => controller.Block());
		}
	}
}
