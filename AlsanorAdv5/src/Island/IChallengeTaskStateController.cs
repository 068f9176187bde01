/*
 * Lifecycle of a challenge task state controller; UpdateModel returns a bool, while UpdateView
 * returns nothing.
 */
namespace Alsanor.Adv5.Island
{
    public interface IChallengeTaskStateController : System.IDisposable
    {
        void Init();

        void Update();

        bool UpdateModel();

        void UpdateView();
    }
}
