/*
 * Shows the storage hold indicator on the island UI: Execute hands the stored screen position and
 * fill duration to the indicator's view controller.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class ShowIslandHoldIndicatorCommand : ICommand
    {
        /// <summary>
        /// Passed to Display as the time over which the indicator fills.
        /// </summary>
        private readonly float fillDuration;
        private readonly Vector2 position;

        public ShowIslandHoldIndicatorCommand(Vector2 position, float fillDuration)
        {
            this.position = position;
            this.fillDuration = fillDuration;
        }

        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        public void Execute()
        {
            IslandUIController.StorageHoldIndicatorViewController.Display(position, fillDuration);
        }
    }
}
