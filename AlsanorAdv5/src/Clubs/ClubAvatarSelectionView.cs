/*
 * Unity component that holds the avatar view shown in one selectable list cell.
 */
using Adv5.Alsanor.Clubs;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Clubs
{
    public class ClubAvatarSelectionView : MonoBehaviour, ICellView
    {
        public ClubAvatarView Avatar;
    }
}
