/*
 * Mailbox view holding the sprites shown with and without unread messages.
 */
using UnityEngine;


namespace Alsanor.Adv5.Island {
    
    public class IsometryMailboxView : IsoItemView
    {
        public Sprite emptySprite;
        public Sprite fullSprite;
    }
}
