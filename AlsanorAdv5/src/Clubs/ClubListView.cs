/*
 * Unity component holding the club list's card prototype, scroll rect and canvas group.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Clubs
{
    public class ClubListView : MonoBehaviour
    {
        public ClubListCardView ClubListCardView;
        public ScrollRect ScrollRect;
        public CanvasGroup CanvasGroup;
    }
}
