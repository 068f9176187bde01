/*
 * Drives a HUD element that shows challenge token progress as a fill image and a
 * "collected/required" text. Both TweenResource overloads kill the running sequence and start a
 * new one. The fill tweens to the state's Progress01 value, and a counter tweens between two token
 * counts and rewrites the text on every update. cachedCollectedTokens holds the count last shown.
 * The duration overload moves it to the service's count only when the sequence completes. The
 * addValue overload moves it at once. FlashIcon builds one looping yoyo scale tween and reuses it,
 * and Dispose kills both tweens.
 */
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class ChasePrizeController : HudViewController
    {
        private ChasePrizeView view => View as ChasePrizeView;

        private int cachedCollectedTokens;
        
        private Tweener punchScaleIconTween;
        
        private Sequence tweenSequence;

        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        public override void Init()
        {
        }

        public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
        {
            base.OnRegistered(hudView, groupType);
            // Registration resets the display to an empty bar and "0/required", which matches
            // cachedCollectedTokens starting at zero.
            view.ProgressImage.fillAmount = 0;
            SetTextProgress(0, ChallengesStateService.GetRequiredTokenCount());
        }
        
        public override void FlashIcon(bool flashingActive)
        {
            if (flashingActive)
            {
                if (punchScaleIconTween == null)
                {
                    // The punch target is the icon's current local scale multiplied by the x
                    // component of PunchIconScale, and the tween yoyos between the two scales.
                    var punchValue = view.Icon.transform.localScale * PunchIconScale.x;
                    punchScaleIconTween = view.Icon.transform.DOScale(punchValue, PunchIconLoopDuration).SetLoops(100, LoopType.Yoyo);
                }
                else
                {
                    // A tween that is already playing restarts from its start, while a rewound or
                    // paused one resumes with Play.
                    if (punchScaleIconTween.IsPlaying())
                        punchScaleIconTween.Restart();
                    else
                        punchScaleIconTween.Play();
                }
            }
            else
            {
                // Rewind puts the icon back at its starting scale and pauses the tween, so a later
                // flash can Play it again.
                punchScaleIconTween.Rewind();
            }
        }

        protected override void TweenResource(float duration)
        {
            var requiredTokens = ChallengesStateService.GetRequiredTokenCount();
            var collectedTokens = ChallengesStateService.GetCollectedTokenCount();

            tweenSequence.SafeKill();
            tweenSequence = CreateTweenResource(duration, cachedCollectedTokens, collectedTokens, requiredTokens);

            // The cache moves to the service count only when the sequence completes. For example,
            // with the cache at 3 and 7 tokens collected out of 10, the text counts from "3/10" to
            // "7/10" and then the cache becomes 7.
            tweenSequence.OnComplete(() => { cachedCollectedTokens = collectedTokens; });
        }
        protected override void TweenResource(int addValue, float duration)
        {
            var requiredTokens = ChallengesStateService.GetRequiredTokenCount();
            var collectedTokens = cachedCollectedTokens;
            // The cache moves ahead by addValue before the tween starts. With the cache at 4 and
            // addValue 2, the text animates from 4 to 6.
            cachedCollectedTokens += addValue;
            tweenSequence.SafeKill();
            tweenSequence = CreateTweenResource(duration, collectedTokens, cachedCollectedTokens, requiredTokens);
        }
        
        private Sequence CreateTweenResource(float duration, int tweeningValue, int targetTweeningValue,
            int requiredTokens)
        {
            // DOTween.To writes into the captured tweeningValue parameter, and OnUpdate reads it
            // back for the text. The fill target always comes from the service state, not from the
            // two counts passed in.
            return DOTween.Sequence()
                .Join(view.ProgressImage.DOFillAmount(ChallengesStateService.State.Progress01(), duration))
                .Join(DOTween.To(() => tweeningValue, value => tweeningValue = value,
                    targetTweeningValue, duration)
                ).OnUpdate(() => { SetTextProgress(tweeningValue, requiredTokens); });
        }

        private void SetTextProgress(int current, int total)
        {
            view.AmountText.text = $"{current}/{total}";
        }

        public override void Dispose()
        {
            punchScaleIconTween.SafeKill();
            tweenSequence.SafeKill();
            base.Dispose();
        }
    }
}
