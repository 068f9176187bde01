// Stand-in for DOTween (DG.Tweening): ShortcutExtensions, the DO... tweens of engine objects
// (Transform, Camera, Material) and DOKill. A shortcut's target is the object it was called on.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> evaluate, Func<T, T, T> adjustEnd = null)
        {
            var tweener = new TweenerCore<T>(getter, setter, endValue, duration, evaluate, adjustEnd);
            tweener.target = target;
            return tweener;
        }

        internal static float Snap(float value, bool snapping) => snapping ? (float)Math.Round(value) : value;

        internal static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;

        // Transform: position, scale, rotation, punch, path.

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.x, x =>
            {
                var p = target.position;
                p.x = Snap(x, snapping);
                target.position = p;
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.y, y =>
            {
                var p = target.position;
                p.y = Snap(y, snapping);
                target.position = p;
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                p.x = Snap(x, snapping);
                target.localPosition = p;
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                p.y = Snap(y, snapping);
                target.localPosition = p;
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale.y, y =>
            {
                var s = target.localScale;
                s.y = y;
                target.localScale = s;
            }, endValue, duration, DOTween.Lerp);
        }

        /// <summary>Tweens the local Euler angles; Fast takes the shortest way, FastBeyond360 goes to the angles as given (e.g. 360 = a full turn).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v),
                endValue, duration, DOTween.Lerp,
                mode == RotateMode.Fast ? (Func<Vector3, Vector3, Vector3>)ShortestEnd : null);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Make(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped);
        }

        /// <summary>Punches the scale towards start + punch and back, vibrating vibrato times; elasticity (0..1) is how far it swings back past the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            elasticity = Math.Clamp(elasticity, 0f, 1f);
            // Here the swing is one smooth, damped sine wave. DOTween builds its punch from a
            // series of straight-line steps whose count follows vibrato, so values between the
            // start and the end differ from the library's.
            return Make(target, () => target.localScale, v => target.localScale = v, target.localScale, duration,
                (start, end, t) =>
                {
                    t = Math.Clamp(t, 0f, 1f);
                    float f = (float)(Math.Sin(Math.PI * Math.Max(vibrato, 1) * t) * (1 - t));
                    if (f < 0)
                        f *= elasticity;
                    return new Vector3(start.x + punch.x * f, start.y + punch.y * f, start.z + punch.z * f);
                });
        }

        /// <summary>Moves the transform from where it is through the waypoints, at about even speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            var waypoints = (Vector3[])path.Clone();
            return Make(target, () => target.position, v => target.position = v,
                waypoints.Length > 0 ? waypoints[waypoints.Length - 1] : Vector3.zero, duration,
                (start, end, t) => PathPoint(start, waypoints, pathType, t));
        }

        // Camera, Material.

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Make(target, () => target.orthographicSize, s => target.orthographicSize = s, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            // DOTween first checks HasProperty and gives null when the material lacks the
            // property. This stub has no such check and builds the tween anyway.
            return Make(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, DOTween.Lerp);
        }

        // Killing by target.

        /// <summary>Kills the tweens started on this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Vector3 ShortestEnd(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y), start.z + DeltaAngle(start.z, end.z));
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        internal static Vector3 PathPoint(Vector3 start, Vector3[] waypoints, PathType pathType, float t)
        {
            int count = waypoints.Length + 1;
            if (count == 1)
                return start;
            Vector3 P(int i) => i <= 0 ? start : waypoints[Math.Min(i, count - 1) - 1];

            var lengths = new float[count - 1];
            float total = 0;
            for (int i = 0; i < lengths.Length; i++)
            {
                lengths[i] = Distance(P(i), P(i + 1));
                total += lengths[i];
            }
            t = Math.Clamp(t, 0f, 1f);
            int segment = 0;
            float local = 1f;
            if (total > 0)
            {
                float distance = t * total;
                while (segment < lengths.Length - 1 && distance > lengths[segment])
                {
                    distance -= lengths[segment];
                    segment++;
                }
                local = lengths[segment] > 0 ? Math.Min(distance / lengths[segment], 1f) : 1f;
            }
            else
            {
                segment = lengths.Length - 1;
            }

            Vector3 a = P(segment), b = P(segment + 1);
            if (pathType == PathType.Linear)
                return DOTween.Lerp(a, b, local);

            // Catmull-Rom through a and b; the ends continue straight.
            Vector3 before = segment > 0 ? P(segment - 1) : new Vector3(2 * a.x - b.x, 2 * a.y - b.y, 2 * a.z - b.z);
            Vector3 after = segment + 2 < count ? P(segment + 2) : new Vector3(2 * b.x - a.x, 2 * b.y - a.y, 2 * b.z - a.z);
            return new Vector3(CatmullRom(before.x, a.x, b.x, after.x, local), CatmullRom(before.y, a.y, b.y, after.y, local),
                CatmullRom(before.z, a.z, b.z, after.z, local));
        }

        private static float CatmullRom(float p0, float p1, float p2, float p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
        }

        private static float Distance(Vector3 a, Vector3 b)
        {
            float x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }
    }
}
