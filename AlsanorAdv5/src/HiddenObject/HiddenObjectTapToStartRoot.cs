/*
 * Holds the start button and description text the tap-to-start controller uses.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	public class HiddenObjectTapToStartRoot : SceneRoot<HiddenObjectTapToStartRoot, HiddenObjectTapToStartController>
	{
		public UnityEngine.UI.Button StartButton;
		public TMPro.TextMeshProUGUI DescriptionText;
	}
}
