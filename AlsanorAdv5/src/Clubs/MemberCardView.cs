/*
 * Holds the references a member cell fills: name, description and level texts, an avatar view,
 * three badge images, a management panel and a canvas group.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Clubs
{ 
    public class MemberCardView : MonoBehaviour, IListCard, ICellView
    {
        [Header("Base Components")]
        [SerializeField] protected CanvasGroup canvasGroup;
        
        [Header("Member Components")]
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI Level;
        public PlayerProfileAvatarView Avatar;
        
        [Header("Badges")]
        public Image OfficerBadge;
        public Image PendingBadge;
        public Image PresidentBadge;

        public MemberManagementPanelView MemberManagement;
        
        public virtual CanvasGroup CanvasGroup => canvasGroup;
        
        /// <summary>
        /// Always null. The property is virtual, so a subclass can supply a scaler.
        /// </summary>
        public virtual HorizontalCellViewScaler Scaler => null;
    }
}
