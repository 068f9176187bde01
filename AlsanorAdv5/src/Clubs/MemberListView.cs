/*
 * Exposes the card prototype, scroll rect and canvas group that
 * MemberProfileListController.InitOnce reads.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Clubs
{ 
    public class MemberListView : MonoBehaviour
    {
        public MemberCardView MemberCardView;
        public ScrollRect ScrollRect;
        public CanvasGroup CanvasGroup;
    }
}
