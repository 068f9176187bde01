/*
 * Scene root holding the speech bubble view that the upgrade-tutorial controller binds in Init.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class UpgradeBuildingTutorialRoot : SceneRoot<UpgradeBuildingTutorialRoot, UpgradeBuildingTutorialController>
	{
		public SpeechBubbleView SpeechBubble;
	}
}
