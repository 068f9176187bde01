/*
 * Receiver of back-button presses; IContextMenuStateController declares the same method without
 * inheriting this interface.
 */
namespace Alsanor.Adv5.Services
{
    public interface IBackButtonHandler
    {
        void OnBackButton();
    }
}
