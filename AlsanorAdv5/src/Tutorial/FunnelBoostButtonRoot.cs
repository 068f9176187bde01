/*
 * Scene root holding two funnel boost views, one for energy discount and one for star boost.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class FunnelBoostButtonRoot : SceneRoot<FunnelBoostButtonRoot, FunnelBoostButtonController>
    {
        public FunnelBoostView energyDiscountFunnel;
        public FunnelBoostView starboostFunnel;
    }
}
