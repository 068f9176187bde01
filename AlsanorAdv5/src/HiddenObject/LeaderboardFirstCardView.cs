using UnityEngine;

namespace Alsanor.Adv5.HiddenObject
{
    /// <summary>
    /// Extends the leaderboard row view with a divider, canvas, highlight, particle renderer,
    /// animator, arrow transform and three row colour settings.
    /// </summary>
    public class LeaderboardFirstCardView : LeaderboardCardView
    {
        public CanvasGroup Divider;
        public Canvas Canvas;
        public GameObject Highlight;
        public Renderer ParticleRenderer;
        public Animator Animator;
        public Transform PositionUpArrow;

        public Color DefaultColor;
        public Color MeColor;
        public Color ImprovedRankColor;
    }
}
