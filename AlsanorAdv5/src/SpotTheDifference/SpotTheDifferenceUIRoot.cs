/*
 * Holds public references to the gameplay screen's widgets, such as hint, timer, progress and
 * missed-touch views, and ties itself to SpotTheDifferenceUIController through the SceneRoot
 * generic base; it carries no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.PennyHunt;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
	public class SpotTheDifferenceUIRoot : SceneRoot<SpotTheDifferenceUIRoot, SpotTheDifferenceUIController>
{
	public FullscreenButtonView FullscreenButtonView;
	public Button PauseButton;

	public HintButtonView HintButton;
	public HintView Hint;
	public ClubEventTimerView Timer;
	public ProgressView Progress;

	public RectTransform MissedTouch;
	public Animator MissedTouchAnimator;

	public Transform CollectedItemTextPrototype;
	public Transform CollectedItemTextContainer;
}
}
