/*
 * Exposes the card prototype, scroll rect and canvas group that InvitationListController.InitOnce
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Clubs
{ 
    public class InvitationListView : MonoBehaviour
    {
        public InvitationCardView InvitationCardView;
        public ScrollRect ScrollRect;
        public CanvasGroup CanvasGroup;
    }
}
