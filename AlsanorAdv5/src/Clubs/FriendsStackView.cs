/*
 * Unity component holding the friend avatar slots, overflow text and container of a club card's
 * friend stack.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.PlayerProfiles;

namespace Alsanor.Adv5.Clubs
{
    public class FriendsStackView : MonoBehaviour
    {
        public List<PlayerProfileAvatarView> FriendProfileAvatars;
        public TextMeshProUGUI Description;
        public GameObject Container;
    }
}
