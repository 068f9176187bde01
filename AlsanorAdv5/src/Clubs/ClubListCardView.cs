/*
 * Unity component for one club card in the browser list, holding its texts, badge, buttons, friend
 * stack and avatar.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Shared;
using Adv5.Alsanor.Clubs;

namespace Alsanor.Adv5.Clubs
{
    public class ClubListCardView : MonoBehaviour, IListCard, ICellView
    {
        [Header("Base Components")]
        [SerializeField] protected CanvasGroup canvasGroup;
        
        [Header("Club Components")]
        public GameObject PlayersClubHighlight;
        public TextMeshProUGUI Name;
        public TextMeshProUGUI MembersCount;
        public TextMeshProUGUI MeetingTime;
        public Image Badge;

        public SimpleButton ProfileButton;

        public FriendsStackView FriendsStackView;

        public ClubAvatarView ClubAvatarView;

        /// <summary>
        /// Exposes the serialized canvas group and is virtual, so a subclass can supply another.
        /// </summary>
        public virtual CanvasGroup CanvasGroup => canvasGroup;

        /// <summary>
        /// Has no scaler by default; a subclass may override it.
        /// </summary>
        public virtual HorizontalCellViewScaler Scaler { get; } = null;
    }
}
