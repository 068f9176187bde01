/*
 * Fills one reused leaderboard row from a social user and animates it. Update clears leftover
 * state, then writes name, rank and chapter high score and builds a fresh avatar controller.
 * Display and MoveToParentPosition slide the row to local Y zero. AnimateRankAndScore counts
 * through SetRank and SetScore, which store currentRank and currentScore so the next tween starts
 * from the shown values.
 */
using DG.Tweening;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using CoroutinesExtension = Alsanor.Adv5.Core.CoroutinesExtension;

namespace Alsanor.Adv5.HiddenObject
{
    public class LeaderboardCardViewController : CellViewController<ISocialUser, LeaderboardCardView>
    {
        [Inject] public HiddenObjectSession Session { protected get; set; }
        [Inject] public AudioService AudioService { protected get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public bool KeepElementActive;

        public override bool StayActive { get { return KeepElementActive; } }

        protected ISocialUser user;
        protected int index = 0;

        protected long currentScore;
        protected int currentRank;

        private Sequence rankAndScoreAnimation;

        private PlayerProfileAvatarViewController avatarViewController;

        /// <summary>
        /// Cleanup runs first because the row is reused, and a sequence still running for the
        /// previous user would keep overwriting the new rank and score.
        /// </summary>
        public override void Update(ISocialUser data, int index)
        {
            Cleanup();

            this.index = index;
            user = data;

            InitText();
            InitPlayerProfile();
        }

        /// <summary>
        /// Places the row at startOffset and springs it back to local Y zero, with elastic
        /// amplitude 1 and period 0.8.
        /// </summary>
        public virtual Tween Display(float startOffset, float duration)
        {
            View.transform.SetLocalY(startOffset);
            return View.transform.DOLocalMoveY(0.0f, duration).SetEase(Ease.OutElastic, 1.0f, 0.8f);
        }

        public virtual Tween MoveToParentPosition(float duration, Ease ease = Ease.Unset)
        {
            return View.transform.DOLocalMoveY(0.0f, duration).SetEase(ease);
        }

        public override void Dispose()
        {
            rankAndScoreAnimation.SafeKill();
            avatarViewController.TryCancelPopupLoading();
        }

        public void SetScore(long score)
        {
            currentScore = score;
            View.HighScore.text = score.ToString();
        }

        public virtual void SetRank(int rank)
        {
            currentRank = rank;
            View.Rank.text = rank.ToString();
        }

        /// <summary>
        /// The rank and score tweens run side by side over the same duration. Each step goes
        /// through SetRank or SetScore, so the labels and stored values stay in step, and the ease
        /// applies to the whole sequence.
        /// </summary>
        public virtual Sequence AnimateRankAndScore(int newRank, long newScore, float duration, Ease ease = Ease.Unset)
        {
            rankAndScoreAnimation = DOTween.Sequence();
            rankAndScoreAnimation.Append(DOTween.To(() => currentRank, SetRank, newRank, duration));

            // With no positive new score, only the rank moves and no counter sounds play.
            // Otherwise the loop sound starts at time zero and the closing sound fires at the end.
            if (newScore > 0)
	        {
                rankAndScoreAnimation.Join(DOTween.To(() => currentScore, SetScore, newScore, duration));
                rankAndScoreAnimation.InsertCallback(0.0f, () => AudioService.PlaySFX(AudioId.high_score_counter_loop));
                rankAndScoreAnimation.InsertCallback(duration, PlayFinalSound);
            }

            rankAndScoreAnimation.SetEase(ease);

            return rankAndScoreAnimation;
        }

        private void PlayFinalSound()
        {
            // First place plays the personal-best sound only when the high-score rank changed, and
            // nothing otherwise. Any other rank plays the counter end sound.
            if (Session.RankedFirst())
            {
                if (Session.GetPreviousHighScoreRank() != Session.GetNewHighScoreRank())
                {
                    this.AudioService.PlaySFX(AudioId.high_score_personal_best);
                }
            }
            else
                AudioService.PlaySFX(AudioId.high_score_counter_end);
        }

        protected virtual void Cleanup()
        {
            rankAndScoreAnimation.SafeKill();
            KeepElementActive = false;
        }

        private void InitText()
        {
            var chapterId = Session.Scene.Config.ChapterId;
            var levelId = Session.Scene.Config.GetSceneNumber();

            View.Name.text = user.GetName();
            // Rows are zero-indexed, so index 0 shows rank 1.
            SetRank(index + 1);
            SetScore(user.GetHighScore(chapterId, levelId));
        }

        private void InitPlayerProfile()
        {
            avatarViewController =
                InjectionService.Inject(new PlayerProfileAvatarViewController());
            avatarViewController.Init(View.AvatarView, user);
        }
    }
}
