/*
 * Serializable tuning values read by SpawnGiftAnimation: a start delay, a punch scale factor, and
 * durations in seconds and eases for the chest's flight and the drawer animations.
 */
using System;
using DG.Tweening;

namespace Alsanor.Adv5.HiddenObject
{
    [Serializable]
    public class SpawnChestAnimationData
    {
        public Ease MoveXEaseType = Ease.InCubic;
        public Ease MoveYEaseType = Ease.InCubic;
        public float StartDelay = 0.2f;
        public float InPunchScale = 1.2f;
        public float InPunchScaleDuration = 0.2f;
        public float MoveDuration = 0.7f;
        public float OutScaleDuration = 0.2f;
        public float DrawerIdleDuration = 0.2f;
    }
}
