/*
 * Holds the references an invitation cell fills: name, description and level texts, an avatar
 * view, a management panel and a canvas group.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Clubs
{ 
    public class InvitationCardView : MonoBehaviour, IListCard, ICellView
    {
        [Header("Base Components")]
        [SerializeField] protected CanvasGroup canvasGroup;
        
        [Header("Invitation Components")]
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI Level;
        public PlayerProfileAvatarView Avatar;
        public InvitationManagementPanelView InvitationManagement;
        
        public virtual CanvasGroup CanvasGroup => canvasGroup;
        
        /// <summary>
        /// Always null here. The property is virtual, so a subclass can supply a scaler.
        /// </summary>
        public virtual HorizontalCellViewScaler Scaler => null;
    }
}
