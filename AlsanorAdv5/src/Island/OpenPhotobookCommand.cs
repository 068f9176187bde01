using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Opens the photobook from the island, growing from the tapped button.
    /// </summary>
    public class OpenPhotobookCommand : ICommand
    {
        private readonly RectTransform origin;

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public OpenPhotobookCommand(RectTransform origin)
        {
            this.origin = origin;
        }

        public void Execute()
        {
            PopupLoader.Load<PhotobookRoot, PhotobookController>(true, controller => controller.Init(origin)).StartAndCatch();
        }
    }
}
