// Stand-in for DOTween Pro (DG.Tweening): DOTweenPath, a component that moves its transform along
// its waypoints. The tween is made with the component's settings when first needed (at Start when
// autoPlay is on, or at the first DO... call), so settings made before then count.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public PathType pathType = PathType.Linear;
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public List<Vector3> wps = new List<Vector3>();

        private Tween tween;

        private void Start()
        {
            if (autoPlay)
                GetTween();
        }

        public void DOPlay() => GetTween().Play();

        public void DOPause() => GetTween().Pause();

        public void DORestart() => GetTween().Restart();

        public void DOKill() => tween?.Kill();

        private Tween GetTween()
        {
            if (tween != null)
            {
                // The game turns auto-kill off after the component is set up, so the path can fly again.
                tween.autoKill = autoKill;
                return tween;
            }
            var waypoints = wps.ToArray();
            var type = pathType;
            var end = waypoints.Length > 0 ? waypoints[waypoints.Length - 1] : Vector3.zero;
            DOGetter<Vector3> getter = isLocal ? () => transform.localPosition : () => transform.position;
            DOSetter<Vector3> setter = isLocal ? v => transform.localPosition = v : v => transform.position = v;
            tween = ShortcutExtensions.Make(this, getter, setter, end, duration,
                    (start, _, t) => ShortcutExtensions.PathPoint(start, waypoints, type, t))
                .SetEase(easeType).SetDelay(delay).SetLoops(loops, loopType);
            tween.autoKill = autoKill;
            if (!autoPlay)
                tween.isPlaying = false;
            return tween;
        }
    }
}
