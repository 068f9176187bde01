using System.Collections;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Pans the island's camera for the sequences that show the player something on the island
    /// (tutorials): the pan ends once the camera is there.
    /// </summary>
    public class IslandPanningController
    {
        [Inject] public IslandMovementController IslandMovementController { private get; set; }

        public IEnumerator PanTo(IsoItemState isoItem, float duration)
        {
            yield return IslandMovementController.CenterAt(isoItem, duration);
        }
    }
}
