/*
 * Aviary popup scene root exposing the close button its controller listens to.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Aviary
{
    public class AviaryPopupRoot : PopupSceneRoot<AviaryPopupRoot, AviaryController>
    {
        public SimpleButton CloseButton;
    }
}
