// Stand-in for DOTween (DG.Tweening): DOVirtual, easing without a tween.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>The value between from and to at lifetimePercentage (0..1) eased with easeType.</summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, 1.70158f, 0f);
        }
    }
}
