/*
 * Avatar slots for a drink's recipients, plus the counter text for those beyond the slots.
 */
using UnityEngine;
using TMPro;
using Alsanor.Adv5.PlayerProfiles;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkRecipientsView : MonoBehaviour
    {
        public TextMeshProUGUI AdditionalCounter;
        
        public PlayerProfileAvatarView[] ProfileAvatars;
    }
}
