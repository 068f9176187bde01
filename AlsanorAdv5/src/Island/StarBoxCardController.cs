using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// A card a star box dropped, on its view: idle until its button is tapped, then flipping (its
    /// animator's flip) and flipped once the flip has played.
    /// </summary>
    public class StarBoxCardController
    {
        private static readonly int FlipTrigger = Animator.StringToHash("flip");
        private const float FlipDuration = 0.5f;

        private readonly StarBoxCard card;
        private readonly StarBoxCardView view;

        public StarBoxCardState State { get; private set; }

        public StarBoxCardController(StarBoxCard card, StarBoxCardView view)
        {
            this.card = card;
            this.view = view;
            view.CardButton.onClick.AddListener(Flip);
        }

        public RewardConfig RewardConfig()
        {
            return card.RewardController.Config;
        }

        public StarBoxCardView CardView()
        {
            return view;
        }

        private void Flip()
        {
            if (State != StarBoxCardState.Idle)
            {
                return;
            }

            State = StarBoxCardState.IsFlipping;
            view.CardAnimator.SetTrigger(FlipTrigger);
            Coroutines.Coroutines.Yield(new WaitForSeconds(FlipDuration))
                .ContinueWith(() => State = StarBoxCardState.Flipped)
                .StartAndCatch();
        }
    }
}
