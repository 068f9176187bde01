/*
 * Card view that exposes a connect button and three text labels set in the Unity editor, hands
 * back the inherited canvas group, and supplies no horizontal cell scaler, returning null for it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class FacebookConnectCardView : FriendsListCardView
    {
        public Button FacebookConnectButton;
        public TextMeshProUGUI SocialDisclaimerText;
        public TextMeshProUGUI SocialConnectPromoMessageText;
        public TextMeshProUGUI ConnectButtonText;

        public override CanvasGroup CanvasGroup
        {
            get { return canvasGroup; }
        }

        public override HorizontalCellViewScaler Scaler
        {
            get { return null; }
        }
    }
}
