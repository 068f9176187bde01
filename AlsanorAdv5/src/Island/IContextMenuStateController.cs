/*
 * Context menu for an iso item: display it for one item, hide it, update it and handle the back
 * button.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public interface IContextMenuStateController : System.IDisposable
    {
        void Display(IsoItemState isoItem);

        void Hide();

        void Update();

        void OnBackButton();
    }
}
