using System;
using DG.Tweening;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Tuning values for flying a pickup from the scene into its inventory slot; durations are in
    /// seconds, as DOTween takes them.
    /// </summary>
    [Serializable]
    public class CollectPickupAnimationData
    {
        public Ease MoveXEaseType = Ease.InCubic;
        public Ease MoveYEaseType = Ease.InCubic;
        public float MoveDuration = 0.4f;
        public float OutScaleDuration = 0.2f;
    }
}
