// Stand-in for DOTween (DG.Tweening): the easing equations (Robert Penner's), on 0..1 time.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's public EaseManager.Evaluate takes the elapsed time, the duration and an optional
    /// custom ease function. This one is internal and takes time already scaled to 0..1, so elapsed
    /// time has to be divided by the duration before it is passed in.
    /// </summary>
    internal static class EaseManager
    {
        private const double HalfPi = Math.PI / 2;
        private const double TwoPi = Math.PI * 2;

        /// <summary>Eased progress for time t (0..1). overshoot is Back's overshoot or Elastic's amplitude; period is Elastic's (0 = default).</summary>
        public static float Evaluate(Ease ease, float time, float overshoot, float period)
        {
            double t = time;
            switch (ease)
            {
                case Ease.Linear: return time;
                case Ease.InSine: return (float)(1 - Math.Cos(t * HalfPi));
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    return t < 0.5 ? (float)(0.5 * Math.Pow(2, 20 * t - 10)) : (float)(1 - 0.5 * Math.Pow(2, -20 * t + 10));
                case Ease.InCirc: return (float)(1 - Math.Sqrt(Math.Max(0, 1 - t * t)));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - (t - 1) * (t - 1)));
                case Ease.InOutCirc:
                    return t < 0.5
                        ? (float)((1 - Math.Sqrt(Math.Max(0, 1 - 4 * t * t))) / 2)
                        : (float)((Math.Sqrt(Math.Max(0, 1 - (2 - 2 * t) * (2 - 2 * t))) + 1) / 2);
                case Ease.InElastic: return Elastic(t, overshoot, period, 0.3, -1);
                case Ease.OutElastic: return Elastic(t, overshoot, period, 0.3, 1);
                case Ease.InOutElastic: return Elastic(t, overshoot, period, 0.45, 0);
                case Ease.InBack: return (float)(t * t * ((overshoot + 1) * t - overshoot));
                case Ease.OutBack:
                    t -= 1;
                    return (float)(t * t * ((overshoot + 1) * t + overshoot) + 1);
                case Ease.InOutBack:
                {
                    double s = overshoot * 1.525;
                    t *= 2;
                    if (t < 1) return (float)(0.5 * (t * t * ((s + 1) * t - s)));
                    t -= 2;
                    return (float)(0.5 * (t * t * ((s + 1) * t + s) + 2));
                }
                case Ease.InBounce: return 1 - BounceOut(1 - t);
                case Ease.OutBounce: return BounceOut(t);
                case Ease.InOutBounce: return t < 0.5 ? (1 - BounceOut(1 - 2 * t)) * 0.5f : BounceOut(2 * t - 1) * 0.5f + 0.5f;
                default: return Out(t, 2); // OutQuad, also for Unset
            }
        }

        private static float In(double t, int power) => (float)Math.Pow(t, power);

        private static float Out(double t, int power) => (float)(1 - Math.Pow(1 - t, power));

        private static float InOut(double t, int power) =>
            t < 0.5 ? (float)(Math.Pow(2, power - 1) * Math.Pow(t, power)) : (float)(1 - Math.Pow(2 - 2 * t, power) / 2);

        private static float BounceOut(double t)
        {
            if (t < 1 / 2.75) return (float)(7.5625 * t * t);
            if (t < 2 / 2.75) { t -= 1.5 / 2.75; return (float)(7.5625 * t * t + 0.75); }
            if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return (float)(7.5625 * t * t + 0.9375); }
            t -= 2.625 / 2.75;
            return (float)(7.5625 * t * t + 0.984375);
        }

        /// <summary>direction: -1 in, 1 out, 0 in-out.</summary>
        private static float Elastic(double t, double amplitude, double period, double defaultPeriod, int direction)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            double p = period > 0 ? period : defaultPeriod;
            double a = amplitude;
            double s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / TwoPi * Math.Asin(1 / a);

            if (direction > 0)
                return (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / p) + 1);
            if (direction < 0)
                return (float)(-(a * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * TwoPi / p)));
            t = t * 2 - 1;
            return t < 0
                ? (float)(-0.5 * (a * Math.Pow(2, 10 * t) * Math.Sin((t - s) * TwoPi / p)))
                : (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / p) * 0.5 + 1);
        }
    }
}
