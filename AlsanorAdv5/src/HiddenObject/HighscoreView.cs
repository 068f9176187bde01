/*
 * Inspector-set references that the results screen's controllers read and fill; the view itself
 * holds no logic.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.UI;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// Root of the results screen, grouping the tally, coins, chests, clue, star bar and boost
	/// timer.
	/// </summary>
	public class HighscoreView : MonoBehaviour
	{
        public Animator HighscoreAnimator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public ScoreTallyView ScoreTally;
		public CoinRewardView CoinReward;
		public ChestDrawerView ChestDrawer;
		public HighscoreClueView ClueView;
		public Animator NewHighscoreLabelAnimator;
		/// <summary>
		/// Active only when the round set a new highscore; SceneHighscoreController writes its
		/// localised text each time the screen shows.
		/// </summary>
		public TextMeshProUGUI HighscoreLabel;
        public Image glow;

        /// <summary>
        /// For a round that unlocked a star, the controller picks StarBar[stars - 1], so a scene at
        /// three stars uses index 2.
        /// </summary>
        [Header("Mastery Stars")]
        public StarView[] StarBar;
        public StarTooltipView StarToolTip;
        public ProgressParticleView StarParticlePrefab;
        public RectTransform StarParticleContainer;

        [Header("StarBoost")]
        public TextMeshProUGUI StarboostTime;
        public TextMeshProUGUI StarboostLabel;
    }
}
