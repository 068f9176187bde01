/*
 * Mailbox isometric item view adding its empty and full sprites.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island.Mailbox {
    public class IsometryMailboxView : IsoItemView {
        public Sprite emptySprite;
        public Sprite fullSprite;
    }
}
