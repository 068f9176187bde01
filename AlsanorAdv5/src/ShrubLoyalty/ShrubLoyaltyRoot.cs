/*
 * Scene root holding the three loyalty card views and the Animator that ShrubLoyaltyController
 * triggers with show and show_complete.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.ShrubLoyalty;
using UnityEngine;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class ShrubLoyaltyRoot : SceneRoot<ShrubLoyaltyRoot, ShrubLoyaltyController>
    {
        public LoyaltyCardView LoyaltyCardView;
        public LoyaltyCardView NewLoyaltyCardBackView;
        public LoyaltyCardView NewLoyaltyCardFrontView;
        public Animator Animator;
    }
}
