/*
 * Holds the name, rank and high-score labels and the avatar view of one leaderboard row, which a
 * cell controller fills.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
    public class LeaderboardCardView : MonoBehaviour, ICellView
    {
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Rank;
        public TextMeshProUGUI HighScore;

        public PlayerProfileAvatarView AvatarView;
    }
}
