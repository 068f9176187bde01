/*
 * Serializable tuning values for sliding and fading a context-menu panel in and out, grouped under
 * inspector headers so designers can set durations, easing curves and the hidden Y position.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    [Serializable]
    public class ContextMenuPanelAnimationData
    {
        [Header("Panel In Animation")]
        public float InAnimationDuration = .6f;
        public Ease MoveInAnimationEase = Ease.OutExpo;
        public Ease FadeInAnimationEase = Ease.OutQuart;
        [Header("Panel Out Animation")]
        public float PanelOutYPosition = -420f;
        public float OutAnimationDuration = 1f;
        public Ease MoveOutAnimationEase = Ease.OutExpo;
        public Ease FadeOutAnimationEase = Ease.OutQuart;
    }
}
