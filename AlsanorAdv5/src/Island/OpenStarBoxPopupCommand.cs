using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Opens the star box popup from origin. destroyOnHide goes to the popup loader: the island's
    /// own buttons pass false and keep the popup's scene loaded for the next time.
    /// </summary>
    public class OpenStarBoxPopupCommand : ICommand
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }

        private readonly RectTransform origin;
        private readonly bool destroyOnHide;

        public OpenStarBoxPopupCommand() : this(null)
        {
        }

        public OpenStarBoxPopupCommand(RectTransform origin, bool destroyOnHide = true)
        {
            this.origin = origin;
            this.destroyOnHide = destroyOnHide;
        }

        public void Execute()
        {
            PopupLoader.Load<StarboxPopupRoot, StarboxPopupController>(destroyOnHide, controller => controller.Init(origin)).StartAndCatch();
        }
    }
}
