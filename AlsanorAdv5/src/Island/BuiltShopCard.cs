using TMPro;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Default card for a building already built by the player.
    /// </summary>
    public class BuiltShopCard : ShopCard
    {
        public TextMeshProUGUI AlreadyBuiltText;
    }
}
