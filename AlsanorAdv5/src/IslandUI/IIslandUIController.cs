/*
 * Island UI entry points; UnblockByType takes a controller's Type as its key.
 */
using System;

namespace Alsanor.Adv5.IslandUI
{
    public interface IIslandUIController
    {
        void UnblockByType(Type controllerType);

        void ShowUi();

        void ShowCanvas();

        void HideCanvas();
    }
}
