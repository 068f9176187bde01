/*
 * Seasonal HUD view whose tween plays while a reward is pending.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.IslandUI
{
    public class SeasonalButtonHudView : ResourceHudView
    {
        public DOTweenAnimation TweenAnimation;
    }
}
