/*
 * Serializable tuning values for a collected item's animation: a material, eases for the X, Y and
 * scale movement, durations for the move and the fade-out, and a size limit.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject
{
    [Serializable]
    public class CollectItemAnimationData
    {
        public Material CollectedMaterial;
        public Ease MoveXEaseType = Ease.InCubic;
        public Ease MoveYEaseType = Ease.InCubic;
        public Ease MoveScaleEaseType = Ease.InQuint;
        public float MoveDuration = 0.4f;
        public float OutScaleDuration = 0.2f;
        public float OutOutlineAlphaDuration = 0.2f;
        public int MaxHiddenObjectSize = 200;
    }
}
