/*
 * Scene root holding the references that TimeAttackUIController reads: HUD views, the pause
 * button, the missed-touch marker and its animator, and the prototype and container for
 * collected-item text.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.PennyHunt;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackUIRoot : SceneRoot<TimeAttackUIRoot, TimeAttackUIController>
    {
        public FullscreenButtonView FullscreenButtonView;
        public Button PauseButton;
        public BonusBarView BonusBarView;
        public ItemNameBarView ItemNameBarView;
        public HintButtonView HintButton;
        public HintView Hint;
        public ClubEventTimerView Timer;
        public ProgressView Progress;
        public RectTransform MissedTouch;
        public Animator MissedTouchAnimator;
        /// <summary>
        /// Cloned once per collected item by CreateTextAnimation; each clone is moved under
        /// CollectedItemTextContainer.
        /// </summary>
        public Transform CollectedItemTextPrototype;
        public Transform CollectedItemTextContainer;
    }
}
