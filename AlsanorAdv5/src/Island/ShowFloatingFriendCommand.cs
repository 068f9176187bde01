/*
 * Spawns a floating friend marker at an iso item. Execute starts a coroutine that loads the
 * sender's picture. Once the picture arrives, the marker is placed at the item's world position
 * plus an offset based on the item's size.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class ShowFloatingFriendCommand : ICommand
    {
        private readonly IsoItemState isoItem;
        private readonly ISocialUser sender;

        public ShowFloatingFriendCommand(IsoItemState isoItem, ISocialUser sender)
        {
            this.isoItem = isoItem;
            this.sender = sender;
        }

        [Inject]
        public FloatingFriendController FloatingFriendController { private get; set; }

        public void Execute()
        {
            Alsanor.Coroutines.Coroutines.Start(sender
                .GetPicture()
                .ContinueWith(userSprite =>
                {
                    // No marker is spawned when the loaded picture has no sprite.
                    if (userSprite.Sprite != null)
                    {
                        var spawnPosition = Grid.GridToWorldPosition(isoItem.Origin);
                        spawnPosition += FloatingFriendController.GetItemOffsetForSize(isoItem.Config.Size);
                        // Z is forced to zero after both the grid-to-world conversion and the size
                        // offset are applied.
                        spawnPosition.z = 0;

                        FloatingFriendController.Spawn(spawnPosition, sender, userSprite);
                    }
                })
                .Catch(exception =>
                {
                })
            );
        }
    }
}
