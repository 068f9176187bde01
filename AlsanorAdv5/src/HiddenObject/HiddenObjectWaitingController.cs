using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The screen shown while a hidden-object round waits; nothing in the game displays it yet,
	/// so it stays hidden.
	/// </summary>
	public class HiddenObjectWaitingController : SceneController<HiddenObjectWaitingController, HiddenObjectWaitingRoot>
	{
		public override IEnumerator Init()
		{
			SceneRoot.gameObject.SetActive(false);
			return base.Init();
		}
	}
}
