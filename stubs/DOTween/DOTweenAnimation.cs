// Stand-in for DOTween Pro (DG.Tweening): DOTweenAnimation, a component that tweens its GameObject
// (move, rotate, scale, punch, fade or color) with the settings made on it. The tween is made when
// first needed (at Start when autoPlay is on, or at the first DO... call).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.None;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;

        private Tween tween;

        private void Start()
        {
            if (autoPlay)
                GetTween();
        }

        public void DOPlay() => GetTween()?.Play();

        public void DORewind() => GetTween()?.Rewind();

        private Tween GetTween()
        {
            if (tween != null)
                return tween;
            tween = Create();
            if (tween == null)
                return null;
            tween.SetEase(easeType).SetDelay(delay).SetLoops(loops, loopType);
            tween.autoKill = autoKill;
            if (!autoPlay)
                tween.isPlaying = false;
            return tween;
        }

        private Tween Create()
        {
            switch (animationType)
            {
                case DOTweenAnimationType.Move: return transform.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove: return transform.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.LocalRotate: return transform.DOLocalRotate(endValueV3, duration);
                case DOTweenAnimationType.Scale: return transform.DOScale(endValueV3, duration);
                case DOTweenAnimationType.PunchScale: return transform.DOPunchScale(endValueV3, duration);
                // Fade and Color here only work with a CanvasGroup or a Graphic and give no tween
                // for anything else, while DOTween Pro's component also handles other kinds, such
                // as SpriteRenderer.
                case DOTweenAnimationType.Fade:
                    var group = GetComponent<CanvasGroup>();
                    if (group != null) return group.DOFade(endValueFloat, duration);
                    var graphic = GetComponent<Graphic>();
                    return graphic != null ? graphic.DOFade(endValueFloat, duration) : null;
                case DOTweenAnimationType.Color:
                    var coloured = GetComponent<Graphic>();
                    return coloured != null ? coloured.DOColor(endValueColor, duration) : null;
                default: return null;
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, LocalRotate, Scale, PunchScale, Fade, Color
    }
}
