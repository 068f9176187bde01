/*
 * Exposes the single collect button that the coin tooltip controller binds.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island {
    public class CoinTooltipView : IslandTooltipView {
        public Button CollectButton;
    }
}
